using System.Windows;

namespace WpfAppabc
{
    public partial class App : Application
    {
        /// <summary>
        /// Gets the view model that the window and the commands share.
        /// </summary>
        public static RootViewModel ViewModel { get; } = new RootViewModel();
    }
}
