using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace WpfAppabc.Foundation
{
    /// <summary>
    /// The playlist's entries, kept in a file, one media source a line.
    /// </summary>
    public class CustomPlaylistEntryCollection : ObservableCollection<CustomPlaylistEntry>
    {
        private readonly string m_FilePath;

        public CustomPlaylistEntryCollection(string filePath)
        {
            m_FilePath = filePath;
            if (!File.Exists(m_FilePath))
                return;

            foreach (var mediaSource in File.ReadAllLines(m_FilePath))
                Add(new CustomPlaylistEntry { MediaSource = mediaSource });
        }

        /// <summary>
        /// Adds the media source unless the playlist holds it, and saves the entries.
        /// </summary>
        public void AddEntry(Uri mediaSource)
        {
            if (this.Any(e => e.MediaSource == mediaSource.OriginalString))
                return;

            Add(new CustomPlaylistEntry { MediaSource = mediaSource.OriginalString });
            SaveEntries();
        }

        /// <summary>
        /// Removes the entries whose media source is the given one.
        /// </summary>
        public void RemoveEntryByMediaSource(Uri mediaSource)
        {
            foreach (var entry in this.Where(e => e.MediaSource == mediaSource.OriginalString).ToList())
                Remove(entry);
        }

        /// <summary>
        /// Writes the entries to the playlist file.
        /// </summary>
        public void SaveEntries()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
            File.WriteAllLines(m_FilePath, this.Select(e => e.MediaSource));
        }
    }
}
