/*
 * Drives a collection in a fresh temp folder through adds, a duplicate add and removals, then
 * loads a second collection from the same file to check what was saved.
 */
using System;
using System.IO;
using System.Linq;
using WpfAppabc.Foundation;
using Xunit;

namespace WpfAppabc.Tests
{
    public class PlaylistTests
    {
        [Fact]
        public void RemovedEntriesStayOutOfTheSavedPlaylist()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "playlist.txt");
            var entries = new CustomPlaylistEntryCollection(path);
            Assert.Empty(entries);

            entries.AddEntry(new Uri("http://localhost/a.m3u8"));
            entries.AddEntry(new Uri("http://localhost/b.m3u8"));
            entries.AddEntry(new Uri("http://localhost/c.m3u8"));
            // The second a.m3u8 is skipped as a duplicate, so the list stays a, b, c.
            entries.AddEntry(new Uri("http://localhost/a.m3u8"));
            entries.RemoveEntryByMediaSource(new Uri("http://localhost/b.m3u8"));
            entries.RemoveEntryByMediaSource(new Uri("http://localhost/d.m3u8"));
            // RemoveEntryByMediaSource does not save, so this call writes a, c over the saved a,
            // b, c; d matched nothing.
            entries.SaveEntries();

            var loaded = new CustomPlaylistEntryCollection(path);
            Assert.Equal(new[] { "http://localhost/a.m3u8", "http://localhost/c.m3u8" },
                loaded.Select(e => e.MediaSource));
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
