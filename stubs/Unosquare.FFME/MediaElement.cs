// Stand-in for the media element of FFME.Windows, which no registry here serves.
// It keeps the playback state that the player's commands drive; it decodes and draws nothing.
// The real library replaces it.
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Unosquare.FFME
{
    public class MediaElement : UserControl
    {
        private IMediaInputStream m_InputStream;
        private TimeSpan m_Position;

        public event EventHandler MediaOpened;

        public Uri Source { get; private set; }

        public bool IsPlaying { get; private set; }

        public bool IsPaused { get; private set; }

        public double Volume { get; set; } = 1;

        public async Task<bool> Open(Uri source)
        {
            await Close();
            return Opened(source);
        }

        public async Task<bool> Open(IMediaInputStream stream)
        {
            await Close();
            // This stub reads one 4096-byte block itself and fails on an empty stream; FFME
            // instead hands the stream to FFmpeg, which decodes it.
            if (stream.Read(new byte[4096], 0, 4096) <= 0)
            {
                stream.Dispose();
                return false;
            }

            m_InputStream = stream;
            return Opened(stream.StreamUri);
        }

        public Task<bool> Close()
        {
            m_InputStream?.Dispose();
            m_InputStream = null;
            Source = null;
            IsPlaying = IsPaused = false;
            return Task.FromResult(true);
        }

        public Task<bool> Play()
        {
            // Play only sets flags here; FFME starts decoding and rendering.
            IsPlaying = Source != null;
            IsPaused = false;
            return Task.FromResult(IsPlaying);
        }

        public Task<bool> Pause()
        {
            if (IsPlaying)
            {
                IsPlaying = false;
                IsPaused = true;
            }

            return Task.FromResult(IsPaused);
        }

        public Task<bool> Stop()
        {
            IsPlaying = IsPaused = false;
            m_Position = TimeSpan.Zero;
            return Task.FromResult(Source != null);
        }

        public Task<bool> Seek(TimeSpan position)
        {
            m_Position = position;
            return Task.FromResult(Source != null);
        }

        private bool Opened(Uri source)
        {
            Source = source;
            m_Position = TimeSpan.Zero;
            IsPlaying = true;
            MediaOpened?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
