/*
 * Makes random 32-byte keys from the cryptographic random generator and converts key bytes to and
 * from hex text.
 */
using System;
using System.Security.Cryptography;
using Google.Protobuf;

namespace org.ElvoMex.Tools
{
    public static class KeyGenUtils
    {
        private const int KeySize = 32;

        public static byte[] GenerateKey() => RandomNumberGenerator.GetBytes(KeySize);

        /// <summary>The bytes as lower-case hex.</summary>
        public static string ToKeyString(this ByteString bytes) => Convert.ToHexString(bytes.ToByteArray()).ToLowerInvariant();

        /// <summary>
        /// Accepts either letter case and throws FormatException on an odd length or non-hex
        /// characters.
        /// </summary>
        public static byte[] StringToByteArray(this string hex) => Convert.FromHexString(hex);
    }
}
