// Plain stand-in for XFrameEffect: the frame effect manager, a behaviour that draws nothing.
namespace XFrameEffect {
	public class XFrameManager : UnityEngine.MonoBehaviour { }
}
