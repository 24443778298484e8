using System;
using System.IO;
using System.Text;

namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    /// <summary>
    /// Exchanges strings with the native companion process over a shared stream, using Shift_JIS
    /// text.
    /// </summary>
    public class StreamString
    {
        private readonly Stream _IOStream;
        private Encoding _Encoding = Encoding.GetEncoding("Shift_JIS");
        public StreamString(Stream ioStream)
        {
            _IOStream = ioStream;
        }

        public string ReadStringFromCpp()
        {
            int len = 0;
            // Reads a two-byte big-endian length prefix. For example, bytes 0x01 and 0x2C give
            // 300. The largest length is 65535. The end of the stream gives null.
            var high = _IOStream.ReadByte();
            var low = _IOStream.ReadByte();
            if (high < 0 || low < 0)
                return null;
            len = high * 256 + low;
            byte[] inBuffer = new byte[len];
            // Read may return part of the payload, so it is called until all of it has come.
            for (int read = 0, n; read < len; read += n)
                if ((n = _IOStream.Read(inBuffer, read, len - read)) <= 0)
                    return null;
            return _Encoding.GetString(inBuffer);
        }

        public int WriteStringToCpp(string outString)
        {
            byte[] outBuffer = _Encoding.GetBytes(outString);
            int len = Math.Min(outBuffer.Length, ushort.MaxValue);
            // The two-byte big-endian length prefix that ReadStringFromCpp expects.
            _IOStream.WriteByte((byte)(len / 256));
            _IOStream.WriteByte((byte)(len & 255));
            _IOStream.Write(outBuffer, 0, len);
            _IOStream.Flush();
            // The count returned includes the 2 bytes of the length prefix.
            return len + 2;
        }
    }
}
