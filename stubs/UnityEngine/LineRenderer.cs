// Stand-in for Unity's LineRenderer (engine stand-in, no drawing: records the line's points).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] p = new Vector3[Mathf.Max(0, value)];
                System.Array.Copy(m_Positions, p, Mathf.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            Vector3[] p = (Vector3[])m_Positions.Clone();
            // A bad index throws here, while Unity logs an error instead.
            p[index] = position;
            m_Positions = p;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            Vector3[] p = (Vector3[])m_Positions.Clone();
            System.Array.Copy(positions, p, Mathf.Min(p.Length, positions.Length));
            m_Positions = p;
        }
    }
}
