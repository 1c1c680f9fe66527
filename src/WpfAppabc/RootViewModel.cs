using Unosquare.FFME;
using WpfAppabc.Foundation;

namespace WpfAppabc
{
    public class RootViewModel
    {
        /// <summary>
        /// Gets or sets the main window's media element.
        /// </summary>
        public MediaElement MediaElement { get; set; }

        /// <summary>
        /// Gets the playlist.
        /// </summary>
        public CustomPlaylist Playlist { get; } = new CustomPlaylist();

        /// <summary>
        /// Gets the commands.
        /// </summary>
        public AppCommands Commands { get; } = new AppCommands();
    }
}
