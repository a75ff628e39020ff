// Stand-in for UnityEngine.LineRenderer (Unity engine): keeps the line's points; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class LineRenderer : Component
    {
        Vector3[] m_positions = new Vector3[0];

        public int positionCount { get { return m_positions.Length; } set { Array.Resize(ref m_positions, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }
}
