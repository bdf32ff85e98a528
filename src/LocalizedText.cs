/*
 * Keeps a UI Text in sync with a localized string: each instance fills its text on Start and joins
 * the static all list, and RefreshAll rewrites every live one after a language change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public int id;
    public string suffix = string.Empty;
    public bool upperCase;
    public bool capitalized;
    public bool capitalizedSP;
    public int capitalizedSize = 130;

    public static List<LocalizedText> all;

    private void Start()
    {
        this.Refresh();

        if (all == null)
        {
            all = new List<LocalizedText>();
        }
        all.Add(this);
    }
    public void Refresh()
    {
        // An id of 0 or less leaves the scene text untouched.
        if (id > 0)
        {
            string final = string.Empty;
            if (capitalized)
            {
                final = Localization.GetCapitalized(id, capitalizedSize, capitalizedSP);
            }
            else
            {
                final = Localization.GetText(id);
            }
            if (upperCase)
            {
                final = final.ToUpper();
            }
            // The suffix is added after upper-casing, so its case is kept.
            final += suffix;
            GetComponent<Text>().text = final;
        }
    }
    public static void RefreshAll()
    {
        // Walks backwards so RemoveAt skips nothing; destroyed components compare equal to null
        // under Unity's == and are dropped, and all stays null until any instance has started.
        for (int i = all.Count - 1; i >= 0; i--)
        {
            if (all[i] != null)
            {
                all[i].Refresh();
            }
            else
            {
                all.RemoveAt(i);
            }
        }
    }
}
