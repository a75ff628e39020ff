// Stand-in for UnityEngine.TextAsset (Unity engine): a text or binary file under Resources.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }
        /// <summary>The bytes as UTF-8 (a byte-order mark is dropped).</summary>
        public string text
        {
            get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); }
        }
        public override string ToString() { return text; }
    }
}
