using System;
using System.IO;

namespace WpfAppabc.Foundation
{
    /// <summary>
    /// The playlist, kept in the user's local application data folder.
    /// </summary>
    public class CustomPlaylist
    {
        public CustomPlaylistEntryCollection Entries { get; } = new CustomPlaylistEntryCollection(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DlnaMediaplayer", "playlist.txt"));
    }
}
