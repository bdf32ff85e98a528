/*
 * A UI vertex effect that colors each vertex of a graphic by its height, blending from bottomColor
 * at the lowest vertex to topColor at the highest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseVertexEffect
{
    [SerializeField]
    public Color32 topColor = Color.white;

    [SerializeField]
    public Color32 bottomColor = Color.black;

    public override void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive() || vertexList.Count == 0)
        {
            return;
        }

        int count = vertexList.Count;
        float bottomY = 0f;
        float topY = 0f;
        bottomY = vertexList[0].position.y;
        topY = vertexList[0].position.y;

        // The first vertex seeds both extremes, so the else-if still finds the true minimum and
        // maximum.
        for (int i = 1; i < count; ++i)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
                topY = y;
            else if (y < bottomY)
                bottomY = y;
        }

        float uiElementHeight = topY - bottomY;

        for (int i = 0; i < count; ++i)
        {
            UIVertex uiVertex = vertexList[i];
            // Example: with bottom at 0 and top at 40, a vertex at y 10 gets 25% of the way from
            // bottomColor to topColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }
}
