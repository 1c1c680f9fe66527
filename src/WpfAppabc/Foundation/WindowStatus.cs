using System.Runtime.InteropServices;
using System.Windows;

namespace WpfAppabc.Foundation
{
    /// <summary>
    /// Keeps a window's look so that it can be put back after fullscreen.
    /// </summary>
    public class WindowStatus
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;

        private WindowStyle m_WindowStyle;
        private ResizeMode m_ResizeMode;
        private bool m_Topmost;
        private WindowState m_WindowState;

        public void Capture(Window window)
        {
            m_WindowStyle = window.WindowStyle;
            m_ResizeMode = window.ResizeMode;
            m_Topmost = window.Topmost;
            m_WindowState = window.WindowState;
        }

        public void Apply(Window window)
        {
            window.WindowStyle = m_WindowStyle;
            window.ResizeMode = m_ResizeMode;
            window.Topmost = m_Topmost;
            window.WindowState = m_WindowState;
        }

        /// <summary>
        /// Keeps the display on until EnableDisplayTimeout is called.
        /// </summary>
        public static void DisableDisplayTimeout()
        {
            SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
        }

        /// <summary>
        /// Lets the display sleep again.
        /// </summary>
        public static void EnableDisplayTimeout()
        {
            SetThreadExecutionState(ES_CONTINUOUS);
        }

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);
    }
}
