// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): UI components and events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public partial class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        internal UnityEvent CloneEvent()
        {
            var e = (UnityEvent)MemberwiseClone();
            e.calls = new List<UnityAction>(calls);
            return e;
        }
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public partial class EventSystem : UIBehaviour
    {
        static EventSystem _current;

        public static EventSystem current
        {
            get
            {
                // Creates an EventSystem object on first use when none has registered, whereas
                // Unity's EventSystem.current stays null until an EventSystem exists.
                if (_current == null) _current = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
                return _current;
            }
        }
        protected virtual void OnEnable() { if (_current == null) _current = this; }
        /// <summary>
        /// Always false in this stub, whereas Unity reports whether the pointer is over a UI
        /// element hit by its raycasts.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine
{
    public partial class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public partial struct UIVertex
    {
        public Vector3 position;
    }

    public partial class VertexHelper
    {
        internal readonly List<UIVertex> verts = new List<UIVertex>();
        internal readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
        internal void AddQuad(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            int n = verts.Count;
            foreach (var p in new[] { a, b, c, d }) verts.Add(new UIVertex { position = p });
            indices.AddRange(new[] { n, n + 1, n + 2, n + 2, n + 3, n });
        }
    }

    public abstract partial class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
        protected virtual void OnEnable() => GetComponent<Text>()?.SetVerticesDirty();
        protected virtual void OnDisable() => GetComponent<Text>()?.SetVerticesDirty();
    }

    public partial class Text : Graphic
    {
        string _text = "";
        internal bool dirty = true;
        public string text { get => _text; set { if (_text != value) { _text = value ?? ""; dirty = true; } } }
        // 最近一次生成的网格（每个字一个四边形），已经过本物体上的网格效果
        public List<UIVertex> meshVertices { get; private set; } = new List<UIVertex>();

        public void SetVerticesDirty() => dirty = true;
        protected virtual void OnEnable() => dirty = true;

        internal void Rebuild()
        {
            dirty = false;
            var vh = new VertexHelper();
            // Every character gets a fixed 7-by-14 box placed left to right from the origin,
            // whereas Unity lays text out from the font's glyphs, size and alignment.
            float w = 7, h = 14;
            for (int i = 0; i < _text.Length; i++)
                vh.AddQuad(new Vector3(i * w, h), new Vector3(i * w + w, h), new Vector3(i * w + w, 0), new Vector3(i * w, 0));
            foreach (var c in gameObject.comps)
                if (c is BaseMeshEffect e && e.isActiveAndEnabled) e.ModifyMesh(vh);
            meshVertices = new List<UIVertex>(vh.verts);
        }
        internal override void OnCloned() { base.OnCloned(); dirty = true; meshVertices = new List<UIVertex>(); }
    }

    public partial class Image : Graphic
    {
        float _fill = 1f;
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
    }

    public partial class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public partial class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public partial class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public partial class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public partial class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; } = new RectOffset();
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Get-only in this stub, so it stays at zero, whereas Unity's GridLayoutGroup.spacing can
        /// also be set.
        /// </summary>
        public Vector2 spacing { get; }
    }
}
