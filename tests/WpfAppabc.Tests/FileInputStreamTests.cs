using System;
using System.IO;
using WpfAppabc.Foundation;
using Xunit;

namespace WpfAppabc.Tests
{
    public class FileInputStreamTests
    {
        [Fact]
        public void FileUrlIsReadThroughFileInputStream()
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            var url = new Uri(path);
            Assert.StartsWith(FileInputStream.Scheme, url.ToString(), StringComparison.OrdinalIgnoreCase);

            var buffer = new byte[8];
            // The buffer holds 8 bytes, but Read gives 3, the file's length, and buffer[..3]
            // compares just those.
            using (var stream = new FileInputStream(url.LocalPath))
                Assert.Equal(3, stream.Read(buffer, 0, buffer.Length));
            Assert.Equal(new byte[] { 1, 2, 3 }, buffer[..3]);
            File.Delete(path);

            Assert.Throws<FileNotFoundException>(() => new FileInputStream(url.LocalPath));
        }
    }
}
