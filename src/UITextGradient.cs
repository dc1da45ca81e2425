/*
 * Tints every vertex of a UI graphic, usually text, with a two-color gradient rotated by m_angle,
 * multiplying it into the colors the graphic already has.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Text Gradient")]
public class UITextGradient : BaseMeshEffect
{
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;

    [Range(-180, 180)]
    public float m_angle = 0;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.enabled)
            return;

        var dir = UIGradientUtils.RotationDir(m_angle);
        var localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0, 0, 1, 1), dir);

        UIVertex vertex = default(UIVertex);
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            // Each vertex's position comes from its index modulo 4, so every four-vertex quad gets
            // the same four corners and the gradient repeats per quad rather than spanning the
            // whole rect.
            var position = UIGradientUtils.VerticePositions[i % 4];
            var localPosition = localPositionMatrix * position;

            // Lerp gives m_color2 at local y 0 and m_color1 at local y 1.
            vertex.color = vertex.color * Color.Lerp(m_color2, m_color1, localPosition.y);

            vh.SetUIVertex(vertex, i);
        }
    }
}
