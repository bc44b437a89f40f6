/*
 * Keeps the device key as text in one file in Cfg.PathInfoFolder. GetOrGenerateDeviceKey parses
 * the file when present, and otherwise generates a key, creates the folder, writes the key and
 * returns it. RemoveDeviceKey deletes the file, so the next call generates a new key.
 */
using System.IO;
using org.ElvoMex.Tools;

namespace org.ElvoMex.Core.Utils
{
    /// <summary>The device key: generated once and kept in a file in Cfg.PathInfoFolder.</summary>
    public static class KeyUtils
    {
        private const string DeviceKeyFileName = "device.key";

        private static string DeviceKeyPath => System.IO.Path.Combine(Cfg.PathInfoFolder, DeviceKeyFileName);

        public static byte[] GetOrGenerateDeviceKey()
        {
            if (File.Exists(DeviceKeyPath))
                return File.ReadAllText(DeviceKeyPath).Trim().StringToByteArray();

            var key = KeyGenUtils.GenerateKey();
            Directory.CreateDirectory(Cfg.PathInfoFolder);
            File.WriteAllText(DeviceKeyPath, Google.Protobuf.ByteString.CopyFrom(key).ToKeyString());
            return key;
        }

        public static void RemoveDeviceKey()
        {
            if (File.Exists(DeviceKeyPath))
                File.Delete(DeviceKeyPath);
        }
    }
}
