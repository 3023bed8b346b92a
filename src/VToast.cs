/*
 * On Start, subscribes to the static showEvent. Each posted message replaces the text, shows it
 * and hides it 2 s later on the main-thread clock.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class VToast : MonoBehaviour
{
    public static Subject<string> showEvent = new Subject<string>();
    public Text text;
    CompositeDisposable dis = new CompositeDisposable();

    void Start()
    {
        showEvent.Subscribe(message =>
        {
            // Clearing cancels the earlier hide timer, so a new message gets its full 2 s.
            dis.Clear();
            text.text = message;
            text.gameObject.SetActive(true);
            Observable.Timer(TimeSpan.FromSeconds(2))
                .Subscribe(_ => text.gameObject.SetActive(false)).AddTo(dis);
        }).AddTo(this);
    }
}
