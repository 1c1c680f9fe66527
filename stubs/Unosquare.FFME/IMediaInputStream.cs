// Stand-in for the input-stream interface of FFME.Windows, which no registry here serves.
// It has only what the stand-in media element calls; the real library replaces it.
using System;

namespace Unosquare.FFME
{
    /// <summary>
    /// A source of media bytes that the media element reads from.
    /// </summary>
    public interface IMediaInputStream : IDisposable
    {
        Uri StreamUri { get; }

        int Read(byte[] buffer, int offset, int count);
    }
}
