/*
 * Store screen that opens the shared general panel while shown; on hide it closes that panel only
 * if the panel was closed before.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreSection : Section
{
    bool wasGeneral;

    public override void Show()
    {
        wasGeneral = StoreGeneral.instance.general.gameObject.activeSelf;

        StoreGeneral.instance.general.Show();

        if (StoreList.instance != null) StoreList.instance.Refresh();

        base.Show();
    }

    public override void Hide()
    {
        if (!wasGeneral) StoreGeneral.instance.general.Hide();
        base.Hide();
    }

    public void Restore()
    {
        Purchases.Restore();
    }

    
}
