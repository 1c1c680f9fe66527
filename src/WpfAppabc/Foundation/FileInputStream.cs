using System;
using System.IO;
using Unosquare.FFME;

namespace WpfAppabc.Foundation
{
    /// <summary>
    /// Hands a local file to the media element.
    /// </summary>
    public sealed class FileInputStream : IMediaInputStream
    {
        /// <summary>
        /// The prefix of the URLs that are opened through this class.
        /// </summary>
        public const string Scheme = "file://";

        private readonly FileStream m_Stream;

        public FileInputStream(string path)
        {
            m_Stream = File.OpenRead(path);
            StreamUri = new Uri(m_Stream.Name);
        }

        public Uri StreamUri { get; }

        public int Read(byte[] buffer, int offset, int count)
        {
            return m_Stream.Read(buffer, offset, count);
        }

        public void Dispose()
        {
            m_Stream.Dispose();
        }
    }
}
