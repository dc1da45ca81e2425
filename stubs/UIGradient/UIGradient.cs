// Small working replacement for the UIGradient asset (UIGradient effect, UIGradientUtils math):
// RotationDir, LocalPositionMatrix (rect position -> gradient space), the quad corner positions and Matrix2x3.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class UIGradientUtils
{
    // Affine 2D map: (x, y) -> (m00 x + m01 y + m02, m10 x + m11 y + m12).
    public struct Matrix2x3
    {
        public float m00, m01, m02, m10, m11, m12;

        public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
        {
            this.m00 = m00; this.m01 = m01; this.m02 = m02;
            this.m10 = m10; this.m11 = m11; this.m12 = m12;
        }

        public static Vector2 operator *(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }

    // Unit direction of the gradient for an angle in degrees (0 = along +x).
    public static Vector2 RotationDir(float angle)
    {
        float rad = angle * MathF.PI / 180f;
        return new Vector2(MathF.Cos(rad), MathF.Sin(rad));
    }

    // Maps a local position in rect to gradient space: normalise to the unit square, rotate by dir about its
    // centre (0.5, 0.5); the result's y runs 0..1 across the gradient.
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        float cos = dir.x, sin = dir.y;
        float w = rect.width == 0 ? 1 : rect.width, h = rect.height == 0 ? 1 : rect.height;
        // u = (x - rect.x) / w - 0.5, v = (y - rect.y) / h - 0.5; result = R(u, v) + 0.5 with R = [cos -sin; sin cos].
        float ax = rect.x / w + 0.5f, ay = rect.y / h + 0.5f;
        return new Matrix2x3(
            cos / w, -sin / h, -(ax * cos - ay * sin) + 0.5f,
            sin / w, cos / h, -(ax * sin + ay * cos) + 0.5f);
    }

    // Corners of the unit square in a UI quad's vertex order: top-left, top-right, bottom-right, bottom-left.
    public static Vector2[] VerticePositions { get; } =
    {
        new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0)
    };
}

// Tints a graphic's vertices with a two-colour gradient at m_angle across its whole rect (by vertex position).
public class UIGradient : BaseMeshEffect
{
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;
    [Range(-180, 180)] public float m_angle = 0;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!enabled || graphic == null) return;
        var matrix = UIGradientUtils.LocalPositionMatrix(graphic.rectTransform.rect, UIGradientUtils.RotationDir(m_angle));
        UIVertex vertex = default(UIVertex);
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            Vector2 p = matrix * new Vector2(vertex.position.x, vertex.position.y);
            vertex.color = vertex.color * Color.Lerp(m_color2, m_color1, p.y);
            vh.SetUIVertex(vertex, i);
        }
    }
}
