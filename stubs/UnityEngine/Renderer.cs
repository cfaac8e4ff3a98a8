// Stand-in for Unity's Renderer (engine stand-in, no drawing: records sorting, materials and visibility).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material[] m_Materials = new Material[0];
        Material m_Instance;

        [field: NonSerialized] public bool isVisible { get; private set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] m = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (m_Instance == null || shared != m_Instance)
                {
                    m_Instance = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
                    m_Instance.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
                    sharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set { sharedMaterial = value; }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 c = local.center, e = local.extents;
                Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        /// <summary>
        /// A renderer type with no override reports a 1x1x1 box at its origin, where Unity would
        /// use its mesh's bounds.
        /// </summary>
        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        bool InView(Camera cam)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            float x0 = float.MaxValue, x1 = float.MinValue, y0 = float.MaxValue, y1 = float.MinValue;
            bool front = false;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = cam.WorldToViewportPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
                if (p.z <= 0f)
                    continue;
                front = true;
                x0 = Mathf.Min(x0, p.x); x1 = Mathf.Max(x1, p.x);
                y0 = Mathf.Min(y0, p.y); y1 = Mathf.Max(y1, p.y);
            }
            // Only corners with p.z <= 0 are dropped and no clip plane distance is tested here,
            // while Unity culls by its near and far planes.
            return front && x1 >= 0f && x0 <= 1f && y1 >= 0f && y0 <= 1f;
        }

        internal static void InternalUpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (GameObject go in new List<GameObject>(GameObject.all))
            {
                if (go == null)
                    continue;
                bool active = go.activeInHierarchy;
                foreach (Renderer r in go.GetComponents<Renderer>())
                {
                    if (!active)
                    {
                        r.isVisible = false;
                        continue;
                    }
                    // Tests Camera.main alone; Unity's isVisible counts any camera, the Scene view
                    // and shadow casting too.
                    bool visible = r.enabled && cam != null && r.InView(cam);
                    if (visible == r.isVisible)
                        continue;
                    r.isVisible = visible;
                    go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
