/*
 * Turns an object into GZip-compressed BinaryFormatter bytes and back.
 */
using System.Linq;
using System.IO;

namespace Infra.Helper.Common
{
    /// <summary>
    /// It's using "System.Runtime.Serialization.Formatters.Binary" and "System.IO.Compression"
    /// </summary>
    public static class DataZipper
    {
        /// <summary>
        /// obj and every object it references must be serializable by BinaryFormatter.
        /// </summary>
        public static byte[] Zip(object obj)
        {
            MemoryStream ms = new MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Compression.GZipStream gzipOut = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress);
            f.Serialize(gzipOut, obj);
            gzipOut.Flush();
            // Closing the GZip stream writes the remaining compressed data before ToArray reads
            // the buffer; ToArray still works after the MemoryStream is closed.
            gzipOut.Close();
            return ms.ToArray();
        }

        public static object Unzip(byte[] data)
        {
            // A null array yields null; otherwise the bytes must be GZip data holding a
            // BinaryFormatter graph, or the call throws.
            if (data != null)
            {
                MemoryStream ms = new MemoryStream(data);
                System.IO.Compression.GZipStream gzipIn = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                return f.Deserialize(gzipIn);
            }
            else return null;
        }
    }
}
