/*
 * Records from the default microphone and, every 0.05 s on the main-thread clock, turns the latest
 * 256 samples into loudness: their mean absolute value times sensitivity. StopRecord cancels that
 * polling, ends the recording and puts loudness back to 0.
 */
using System;
using UniRx;
using UnityEngine;

public class MicrophoneInput : MonoBehaviour
{
    public FloatReactiveProperty loudness = new FloatReactiveProperty();
    public float sensitivity = 100f;
    float[] sampleL = new float[256];
    CompositeDisposable dis = new CompositeDisposable();

    public void Record()
    {
        AudioClip clip = Microphone.Start(null, true, 10, 44100);
        Observable.Interval(TimeSpan.FromSeconds(0.05f))
            .Subscribe(_ =>
            {
                // Start of the newest 256 samples; while fewer than that have been recorded, or
                // just after the loop wraps, this is negative and the tick is skipped.
                int pos = Microphone.GetPosition(null) - sampleL.Length;
                if (pos < 0)
                    return;
                clip.GetData(sampleL, pos);
                float sum = 0f;
                foreach (float s in sampleL)
                    sum += Mathf.Abs(s);
                // For example, a 0.5 sine averages about 0.318 in absolute value, so with
                // sensitivity 100 loudness is about 32.
                loudness.Value = sum / sampleL.Length * sensitivity;
            }).AddTo(dis);
    }

    public void StopRecord()
    {
        dis.Clear();
        Microphone.End(null);
        loudness.Value = 0f;
    }
}
