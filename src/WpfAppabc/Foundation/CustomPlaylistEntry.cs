namespace WpfAppabc.Foundation
{
    /// <summary>
    /// One entry of the playlist.
    /// </summary>
    public class CustomPlaylistEntry
    {
        public string MediaSource { get; set; }
    }
}
