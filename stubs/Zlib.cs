// Stand-in for the zlib helper (ComponentAce.Compression.Libs.zlib.Zlib): hands on to .NET's ZLibStream.
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
    public static class Zlib
    {
        public static byte[] deCompressBytes(byte[] bytes) => deCompressStream(new MemoryStream(bytes)).ToArray();

        public static MemoryStream compressStream(Stream input)
        {
            var output = new MemoryStream();
            using (var z = new ZLibStream(output, CompressionLevel.Optimal, true)) input.CopyTo(z);
            return output;
        }

        public static MemoryStream deCompressStream(Stream input)
        {
            var output = new MemoryStream();
            using (var z = new ZLibStream(input, CompressionMode.Decompress, true)) z.CopyTo(output);
            return output;
        }
    }
}
