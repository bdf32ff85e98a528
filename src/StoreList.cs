/*
 * Lays out a scrolling store list. Refresh shows only the elements GetAvailable allows, sizes the
 * content to fit them and stacks them top-down with a fixed margin, then refreshes any product
 * labels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreList : MonoBehaviour {



    public List<RectTransform> elements;
    const float margin = 10f;
    public static StoreList instance;

    void Start()
    {
        Refresh();
        instance = this;
    }

    public void Refresh()
    {
        transform.parent.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0.5f, 1f);

        List<RectTransform> actives = new List<RectTransform>();
        float height = 0;
        for (int i = 0; i < elements.Count; i++)
        {
            if (GetAvailable(i))
            {
                elements[i].gameObject.SetActive(true);
                actives.Add(elements[i]);
                // Each element's offsetMin.y is read as its height with a negative sign, so height
                // accumulates as a negative total.
                height += elements[i].offsetMin.y;
            }
            else elements[i].gameObject.SetActive(false);
        }
        // Margins go above, between and below the elements, so n elements get n + 1 margins.
        height += -margin * (actives.Count + 1);
        GetComponent<RectTransform>().offsetMin = new Vector2(0, height);
        height *= -1f;

        float onTop = margin;
        for (int i = 0; i < actives.Count; i++)
        {
            RectTransform rt = actives[i];
            float localHeight = actives[i].offsetMin.y;

            rt.localScale = Vector3.one;
            // The anchor sits at the element's top edge as a fraction of the total height. Two
            // 100-high elements give a total of 230; the first is anchored at 1 - 10/230 and the
            // second at onTop 120.
            rt.anchorMax = new Vector2(0.96839f, 1f - (onTop / height));
            rt.anchorMin = new Vector2(0.031f, 1f - (onTop / height));
            rt.offsetMin = new Vector2(0, 0);
            rt.offsetMax = new Vector2(0, localHeight * -1);
            rt.anchoredPosition3D = new Vector3(0, localHeight * 0.5f, 0);

            onTop += margin;
            onTop -= localHeight;
            if (rt.GetComponent<ProductLabel>() != null)
            {
                rt.GetComponent<ProductLabel>().Refresh();
            }
        }
    }

    /// <summary>
    /// Index 0 and every index from 4 up are always shown. Index 1 needs supporter status above 0,
    /// and indices 2 and 3 hide once their social task is done.
    /// </summary>
    bool GetAvailable(int _index)
    {
        bool available = true;
        switch (_index)
        {
            case 1:
                available = Purchases.GetSupporter() > 0;
                break;
            case 2:
                available = !Stats.doneFacebook;
                break;
            case 3:
                available = !Stats.doneTwitter;
                break;
        }

        return available;
    }
}
