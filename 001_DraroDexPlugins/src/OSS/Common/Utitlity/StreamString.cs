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
            // 300. The largest length is 65535.
            len = _IOStream.ReadByte() * 256;
            len += _IOStream.ReadByte();
            byte[] inBuffer = new byte[len];
            // The payload is decoded from whatever Read placed in the buffer.
            _IOStream.Read(inBuffer, 0, len);
            return _Encoding.GetString(inBuffer);
        }

        public int WriteStringToCpp(string outString)
        {
            byte[] outBuffer = _Encoding.GetBytes(outString);
            int len = outBuffer.Length;
            _IOStream.Write(outBuffer, 0, len);
            _IOStream.Flush();
            // The count returned includes 2 bytes for a length prefix on top of the payload size.
            return outBuffer.Length + 2;
        }
    }
}
