// Stand-in for Unity's UI mesh effects (BaseMeshEffect, Shadow, Outline) and mesh data (VertexHelper,
// UIVertex). Nothing builds meshes here; a VertexHelper can be filled by hand to run an effect.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert => new UIVertex { normal = Vector3.back, color = new Color32(255, 255, 255, 255) };
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount => verts.Count;
        public void Clear() => verts.Clear();
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) =>
            verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back });
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        Graphic m_Graphic;
        protected Graphic graphic => m_Graphic ? m_Graphic : (m_Graphic = GetComponent<Graphic>());
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] bool m_UseGraphicAlpha = true;

        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
        public bool useGraphicAlpha { get => m_UseGraphicAlpha; set => m_UseGraphicAlpha = value; }
        /// <summary>
        /// Empty here, so neither Shadow nor Outline changes the mesh; Unity's versions add offset
        /// copies of the vertices in effectColor, one for Shadow and four for Outline.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }
}
