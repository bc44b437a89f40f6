using System;
using System.IO;
using System.IO.Compression;

namespace org.ElvoMex.Internal
{
    /// <summary>
    /// The frame of both directions: a 4-byte big-endian payload length, a flag byte (0 plain,
    /// 1 gzip), then the payload.
    /// </summary>
    public static class FrameCodec
    {
        private const byte Plain = 0;
        private const byte Gzip = 1;

        /// <summary>The frame of payload, gzipped when compress is set and it has at least fromSize bytes.</summary>
        public static byte[] Encode(byte[] payload, bool compress, int fromSize)
        {
            byte flag = Plain;
            if (compress && payload.Length >= fromSize)
            {
                using var packed = new MemoryStream();
                using (var gzip = new GZipStream(packed, CompressionLevel.Fastest))
                    gzip.Write(payload, 0, payload.Length);
                payload = packed.ToArray();
                flag = Gzip;
            }

            var frame = new byte[payload.Length + 5];
            frame[0] = (byte)(payload.Length >> 24);
            frame[1] = (byte)(payload.Length >> 16);
            frame[2] = (byte)(payload.Length >> 8);
            frame[3] = (byte)payload.Length;
            frame[4] = flag;
            Buffer.BlockCopy(payload, 0, frame, 5, payload.Length);
            return frame;
        }

        /// <summary>Reads one frame and gives its payload, unpacked; null at the end of the stream.</summary>
        public static byte[] Read(Stream stream, out int frameSize)
        {
            var header = new byte[5];
            frameSize = 0;
            if (!ReadExactly(stream, header))
                return null;
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            var payload = new byte[length];
            if (!ReadExactly(stream, payload))
                return null;
            frameSize = length + header.Length;
            if (header[4] != Gzip)
                return payload;

            using var unpacked = new MemoryStream();
            using (var gzip = new GZipStream(new MemoryStream(payload), CompressionMode.Decompress))
                gzip.CopyTo(unpacked);
            return unpacked.ToArray();
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                    return false;
                read += n;
            }

            return true;
        }
    }
}
