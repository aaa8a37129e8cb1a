/*
 * Tints a UI graphic with a vertical gradient. It first scans every vertex for the lowest and
 * highest y, then colours each vertex by lerping from bottomColor to topColor by its relative
 * height.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseVertexEffect
{
	[SerializeField] private Color32 topColor = Color.white;
	[SerializeField] private Color32 bottomColor = Color.black;

    public override void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive() || vertexList.Count == 0)
            return;

        int count = vertexList.Count;
        float bottomY = vertexList [0].position.y;
        float topY = vertexList [0].position.y;

        // Both bounds start at vertex 0, so one pass widens the range. The else-if is enough
        // because a y above the max cannot also be below the min.
        for (int i=1; i<count; i++)
        {
            float y = vertexList [i].position.y;
            if (y > topY) {
                topY = y;
            } else if (y < bottomY) {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i=0; i<count; i++)
        {
            UIVertex uiVertex = vertexList [i];
            // Example: with bottomY 0 and topY 40, a vertex at y 10 gets t = 0.25, a quarter of
            // the way to topColor.
            uiVertex.color = Color32.Lerp (bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList [i] = uiVertex;
        }
    }
}
