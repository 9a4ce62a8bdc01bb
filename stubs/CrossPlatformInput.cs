// Stand-in for the standard assets' cross-platform input: the axes are the ones the host holds.
namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static float GetAxis (string name) => UnityEngine.Engine.Axis (name);
	}
}
