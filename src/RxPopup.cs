/*
 * Shows an unlock prompt whose text is LanguageController's "popup_" + message entry. The watch
 * button shows the ad at the stored placement index and passes its result on through getResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RxPopup : MonoBehaviour
{
    public Text text;
    public List<string> placementL;
    public Subject<ShowResult> getResult = new Subject<ShowResult>();
    int placement;

    public void init(int placement, int message)
    {
        this.placement = placement;
        text.text = LanguageController.GetString("popup_" + message);
        gameObject.SetActive(true);
    }

    public void btnWatch()
    {
        Advertisement.Show(placementL[placement], new ShowOptions { resultCallback = r => getResult.OnNext(r) });
    }
}
