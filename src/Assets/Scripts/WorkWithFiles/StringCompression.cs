/*
 * Packs a text into a Base64 string of GZip-compressed UTF-8 bytes; Decompress undoes both steps
 * in reverse order.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Assets.Scripts.WorkWithFiles
{
    /// <summary>
    /// GZip of a text, written as Base64.
    /// </summary>
    public static class StringCompression
    {
        public static string Compress(string text)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                // Read only after the GZipStream is disposed, as disposing flushes its last block
                // and trailer into output.
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string Decompress(string compressedText)
        {
            // Invalid Base64 or non-GZip data throws rather than returning a text.
            using (var input = new GZipStream(new MemoryStream(Convert.FromBase64String(compressedText)), CompressionMode.Decompress))
            using (var reader = new StreamReader(input, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
