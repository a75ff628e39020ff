// Stand-in for UnityEngine.ScaleMode (Unity engine): how a texture fills a rectangle.
namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
}
