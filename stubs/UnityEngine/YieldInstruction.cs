// Stand-in for UnityEngine.YieldInstruction (Unity engine): base of what a coroutine may yield to wait.
namespace UnityEngine
{
    public class YieldInstruction { }
}
