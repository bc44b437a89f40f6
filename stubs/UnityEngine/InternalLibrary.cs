// Stand-in for the Unity engine's binding of [DllImport("__Internal")] in a WebGL build: the page
// script's functions come from the stand-in library built from stubs/WebGL, and the page's
// SendMessage calls reach the scene's objects on the calling thread.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    internal static class InternalLibrary
    {
        private const string FileName = "libwebgl.so";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void SendMessageCallback(string objectName, string methodName, string value);

        // Kept alive for as long as the library may call it.
        private static readonly SendMessageCallback _sendMessage = SendMessage;
        private static bool _installed;

        [DllImport("__Internal")]
        private static extern void RegisterSendMessage(SendMessageCallback callback);

        /// <summary>Resolves "__Internal" to the stand-in library and gives it SendMessage, once per process.</summary>
        internal static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            var assembly = typeof(InternalLibrary).Assembly;
            var path = Path.Combine(Path.GetDirectoryName(assembly.Location), FileName);
            NativeLibrary.SetDllImportResolver(assembly, (name, _, _) =>
                name == "__Internal" ? NativeLibrary.Load(path) : IntPtr.Zero);
            RegisterSendMessage(_sendMessage);
        }

        private static void SendMessage(string objectName, string methodName, string value)
        {
            // An exception must not cross the native frames; Unity logs it.
            try
            {
                GameObject.Find(objectName)?.SendMessage(methodName, value);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
    }
}
