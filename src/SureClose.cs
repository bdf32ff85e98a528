/*
 * Quit confirmation that is ignored while the language popup is open and pauses a running game; it
 * quits or hides depending on the answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SureClose : Section
{

    public void Show()
    {
        if (StoreGeneral.instance.languagepopup.gameObject.activeSelf) return;

        if (StoreGeneral.inGame)
        {
            Control.instance.PauseToggle(true);
        }

        gameObject.SetActive(true);
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        Hide();
    }
}
