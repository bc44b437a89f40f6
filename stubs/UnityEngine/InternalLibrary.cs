// Stand-in for the Unity engine's binding of [DllImport("__Internal")] in a WebGL build: the page
// script's functions come from the stand-in library built from stubs/WebGL.
namespace UnityEngine
{
    internal static class InternalLibrary
    {
        // SHELL: filled by the issue "FingerprintService"; PlayerLoop.Start calls it.
        internal static void Install()
        {
        }
    }
}
