/*
 * Hands the window's media element to the shared view model, and adds each source it opens to the
 * saved playlist unless already listed.
 */
using System.Windows;

namespace WpfAppabc
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            App.ViewModel.MediaElement = Media;
            Media.MediaOpened += (s, e) => App.ViewModel.Playlist.Entries.AddEntry(Media.Source);
            DataContext = App.ViewModel;
        }
    }
}
