/*
 * Swaps the menu for the mode screen and back; btnChoose also stores the picked mode number in
 * choose.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    public int choose;
    public RxPopup rxPopup;
    public GameObject menuObj, modeObj;

    public void btnChoose(int num)
    {
        choose = num;
        menuObj.SetActive(false);
        modeObj.SetActive(true);
    }

    public void btnBack()
    {
        modeObj.SetActive(false);
        menuObj.SetActive(true);
    }
}
