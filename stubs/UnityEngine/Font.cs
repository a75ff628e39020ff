// Stand-in for UnityEngine.Font (Unity engine): a font asset; only its name is kept.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { m_name = name; }
    }
}
