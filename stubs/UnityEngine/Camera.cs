// Stand-in for UnityEngine.Camera (Unity engine): nothing is rendered; Camera.main finds the first active camera.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
    }
}
