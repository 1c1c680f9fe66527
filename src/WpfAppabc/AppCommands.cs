/*
 * Builds the WPF commands that the player's UI binds to and, on request, hosts a DLNA media
 * renderer whose UPnP actions drive the same shared media element. Each command property creates
 * its DelegateCommand on first get and returns that cached instance afterwards. startDlna creates
 * the UPnP stack and renderer once, routes the renderer's action events to static handlers, and
 * starts hosting. The handlers read arguments from the Platinum action, act on
 * App.ViewModel.MediaElement and return 0. OnPlay runs under objLock and keeps the last opened URI
 * in static m_strUrl, so that playing the same paused URI again resumes it instead of reopening
 * it.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows;
using Platinum;
using Unosquare.FFME;
using WpfAppabc.Foundation;
using MessageBox = System.Windows.MessageBox;

namespace WpfAppabc
{
    public class AppCommands
    {
        private DelegateCommand m_OpenCommand;
        private DelegateCommand m_PauseCommand;
        private DelegateCommand m_PlayCommand;
        private DelegateCommand m_StopCommand;
        private DelegateCommand m_CloseCommand;
        private DelegateCommand m_ToggleFullscreenCommand;
        private DelegateCommand m_RemovePlaylistItemCommand;
        /// <summary>
        /// Holds the window style and state captured on entering fullscreen, so that leaving
        /// fullscreen can restore them.
        /// </summary>
        private readonly WindowStatus PreviousWindowStatus = new WindowStatus();
        /// <summary>
        /// OnPlay takes this lock, so overlapping play or URI requests update m_strUrl and the
        /// transport state variables one at a time.
        /// </summary>
        public static readonly object objLock = new object();
        private DelegateCommand m_startDlna;
        /// <summary>
        /// Static so that the static action handlers can reach the renderer's AVTransport service.
        /// </summary>
        private static MediaRenderer m_Renderer;
        private UPnP upnp;
        /// <summary>
        /// Set once the renderer has started, so running startDlna again does not host a second
        /// renderer.
        /// </summary>
        private bool f_dlna = false;
        /// <summary>
        /// Last URI opened through DLNA; OnPlay compares against it to choose between resuming and
        /// reopening.
        /// </summary>
        private static string m_strUrl;

        internal AppCommands()
        {
        }

        /// <summary>
        /// Gets the command that starts the DLNA media renderer.
        /// </summary>
        /// <value>
        /// The start DLNA command.
        /// </value>
        public DelegateCommand startDlna
        {
            get
            {
                // Built on first get; later gets return the same command.
                return m_startDlna ?? (m_startDlna =
                           new DelegateCommand(a =>
                           {
                               if (!f_dlna)
                               {
                                   upnp = new UPnP();
                                   m_Renderer = new MediaRenderer("Dlna_Media_Player",
                                       "e6572b54-f3c7-2d91-2fb5-b757f2537e21");
                                   // These five actions share a handler that only passes the
                                   // description to log and reports 0.
                                   m_Renderer.OnGetCurrentConnectionInfo += OnGetCurrentConnectionInfo;
                                   m_Renderer.OnGetVolumeDBRange += OnGetCurrentConnectionInfo;
                                   m_Renderer.OnPrevious += OnGetCurrentConnectionInfo;
                                   m_Renderer.OnSetPlayMode += OnGetCurrentConnectionInfo;
                                   m_Renderer.OnNext += OnGetCurrentConnectionInfo;
                                   m_Renderer.OnPause += OnPause;
                                   m_Renderer.OnPlay += OnPlay;
                                   m_Renderer.OnStop += OnStop;
                                   m_Renderer.OnSeek += OnSeek;
                                   // SetAVTransportURI also goes to OnPlay, so a URI pushed by a
                                   // controller is opened at once; a plain Play action carries no
                                   // CurrentURI and falls into the resume branch.
                                   m_Renderer.OnSetAVTransportURI += OnPlay;
                                   m_Renderer.OnSetMute += OnSetMute;
                                   m_Renderer.OnSetVolume += OnSetVolume;
                                   m_Renderer.OnSetVolumeDB += OnSetVolumeDB;
                                   // The renderer is added to the host before the stack is
                                   // started.
                                   upnp.AddDeviceHost(m_Renderer);
                                   upnp.Start();
                                   f_dlna = true;
                               }
                           }
                           ));
            }
        }

        private static int OnSetMute(Platinum.Action action)
        {
            return 0;
        }

        private static int OnSetVolume(Platinum.Action action)
        {
            MediaElement mediaElement = App.ViewModel.MediaElement;
            // The UPnP volume arrives as a 0–100 string; dividing by 100d gives the element's 0–1
            // range, e.g. "35" → 0.35, where integer division would give 0.
            string argumentValueString = action.GetArgumentValueString("DesiredVolume");
            mediaElement.Volume = int.Parse(argumentValueString) / 100d;
            return 0;
        }

        private static int OnSetVolumeDB(Platinum.Action action)
        {
            return 0;
        }

        private static int OnPlay(Platinum.Action action)
        {
            lock (objLock)
            {
                MediaElement media = App.ViewModel.MediaElement;

                string tempUrl = action.GetArgumentValueString("CurrentURI");
                // && binds tighter than ||, so this resumes when the URI is empty, or when the
                // player is paused on the same URI.
                if (string.IsNullOrEmpty(tempUrl) || media.IsPaused && string.Equals(m_strUrl, tempUrl))
                {
                    media.Play();
                    return 0;
                }

                // A new URI: remember it for the next resume check.
                m_strUrl = tempUrl;

                // Publishes the new URI and a PLAYING/OK state to controllers and clears any
                // queued next URI.
                var avTransport = m_Renderer.FindServiceByType("urn:schemas-upnp-org:service:AVTransport:1");
                avTransport.FindStateVariable("AVTransportURI").ValueString = m_strUrl;
                avTransport.FindStateVariable("TransportState").ValueString = "PLAYING";
                avTransport.FindStateVariable("TransportStatus").ValueString = "OK";
                avTransport.FindStateVariable("NextAVTransportURI").ValueString = "";
                avTransport.FindStateVariable("NextAVTransportURIMetaData").ValueString = "";

                if (m_strUrl != "")
                {
                    var url = new Uri(m_strUrl);
                    log(url);
                    // Modal prompt shown while the lock is held: OK starts the external download
                    // program, Cancel plays the stream here.
                    if (MessageBox.Show("新的M3U8 URL 检测到，地址是： " + url + "   是否需要下载, 点击确定开始下载，点击取消开始播放。", "是否下载",
                            MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        // URIs with the FileInputStream scheme are opened through that custom
                        // stream from their local path; all others are opened directly.
                        if (url.ToString().StartsWith(FileInputStream.Scheme, StringComparison.OrdinalIgnoreCase))
                            media.Open(new FileInputStream(url.LocalPath));
                        else
                            media.Open(url);
                    }
                    else
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        // The download program's path comes from the "downloadexe" app setting.
                        startInfo.FileName = ConfigurationManager.AppSettings["downloadexe"];
                        // The URL is passed as one quoted argument, with embedded quotes escaped
                        // as %22 so they cannot close it early, e.g. a"b → "a%22b".
                        startInfo.Arguments = "\"" + m_strUrl.Replace("\"", "%22") + "\"";
                        startInfo.WindowStyle = ProcessWindowStyle.Normal;
                        Process.Start(startInfo);
                    }
                }
            }

            return 0;
        }

        private static int OnSeek(Platinum.Action action)
        {
            MediaElement media = App.ViewModel.MediaElement;
            string unit = action.GetArgumentValueString("Unit");
            // The target is parsed as a TimeSpan, e.g. "00:01:30" → 90 seconds; only REL_TIME
            // targets seek, and other units return 0 without moving.
            TimeSpan target = TimeSpan.Parse(action.GetArgumentValueString("Target"));
            if (string.Equals(unit, "REL_TIME"))
            {
                media.Seek(target);
            }

            return 0;
        }

        private static int OnStop(Platinum.Action action)
        {
            App.ViewModel.MediaElement.Stop();
            return 0;
        }

        /// <summary>
        /// Works as a toggle: a paused element resumes, a playing one pauses, and any other state
        /// is left unchanged.
        /// </summary>
        private static int OnPause(Platinum.Action action)
        {
            MediaElement media = App.ViewModel.MediaElement;
            if (media.IsPaused)
            {
                media.Play();
            }
            else if (media.IsPlaying)
            {
                media.Pause();
            }

            log("OnPause: " + action.Description);
            return 0;
        }

        private static int OnGetCurrentConnectionInfo(Platinum.Action action)
        {
            log("OnGetCurrentConnectionInfo: " + action.Description);

            return 0;
        }

        private static void log(object info)
        {
        }


        /// <summary>
        /// Gets the open media file command.
        /// </summary>
        /// <value>
        /// The open media command.
        /// </value>
        public DelegateCommand OpenCommand
        {
            // The parameter must be a non-blank string URL; anything else is ignored without a
            // message.
            get { return m_OpenCommand ?? (m_OpenCommand = new DelegateCommand(async a =>
            {
                try
                {
                    if(!(a is string url) ||
                        string.IsNullOrWhiteSpace(url))
                        return;
                    

                    var mediaElement = App.ViewModel.MediaElement;
                    var newUri = new Uri(url);
                    
                    // Same scheme split as in OnPlay: local files go through FileInputStream, and
                    // everything else opens by URI.
                    if (newUri.ToString().StartsWith(FileInputStream.Scheme, StringComparison.OrdinalIgnoreCase))
                        await mediaElement.Open(new FileInputStream(newUri.LocalPath));
                    else
                        await mediaElement.Open(newUri);
                }
                catch (Exception ex)
                {
                    // Failures from URI parsing or opening are shown with their exception type and
                    // message instead of propagating.
                    MessageBox.Show(
                        Application.Current.MainWindow,
                        string.Format("Media Failed: {0}\r\n{1}", ex.GetType(), ex.Message),
                        " Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand,
                        MessageBoxResult.OK);
                }
            })); }
        }

        /// <summary>
        /// Gets the close media command.
        /// </summary>
        /// <value>
        /// The close media command.
        /// </value>
        public DelegateCommand CloseCommand
        {
            get
            { return m_CloseCommand ??
                     (m_CloseCommand = new DelegateCommand(async o => await App.ViewModel.MediaElement.Close()));
            }
        }

        /// <summary>
        /// Gets the pause command.
        /// </summary>
        /// <value>
        /// The pause command.
        /// </value>
        public DelegateCommand PauseCommand
        {
            get { return m_PauseCommand ?? (m_PauseCommand = new DelegateCommand(async o => await App.ViewModel.MediaElement.Pause())); }
        }

        /// <summary>
        /// Gets the play command.
        /// </summary>
        /// <value>
        /// The play command.
        /// </value>
        public DelegateCommand PlayCommand
        {
            get
            {
                return m_PlayCommand ?? (m_PlayCommand = new DelegateCommand(async o => await App.ViewModel.MediaElement.Play()));
            }
        }

        /// <summary>
        /// Gets the stop command.
        /// </summary>
        /// <value>
        /// The stop command.
        /// </value>
        public DelegateCommand StopCommand
        {
            get
            {
                return m_StopCommand ?? (m_StopCommand = new DelegateCommand(async o => await App.ViewModel.MediaElement.Stop()));
            }
        }

        /// <summary>
        /// Gets the toggle fullscreen command.
        /// </summary>
        /// <value>
        /// The toggle fullscreen command.
        /// </value>
        public DelegateCommand ToggleFullscreenCommand
        {
            get
            {
                return m_ToggleFullscreenCommand ?? (m_ToggleFullscreenCommand = new DelegateCommand(o =>
                {
                    var w = App.Current.MainWindow;

                    // A borderless window is taken to mean fullscreen is on, because entering
                    // fullscreen sets WindowStyle.None; leaving it restores the captured status
                    // and lets the display time out again.
                    if (w.WindowStyle == WindowStyle.None)
                    {
                        PreviousWindowStatus.Apply(w);
                        WindowStatus.EnableDisplayTimeout();
                        return;
                    }

                    // Capture comes before any change, so the saved status is the pre-fullscreen
                    // one.
                    PreviousWindowStatus.Capture(w);
                    w.WindowStyle = WindowStyle.None;
                    w.ResizeMode = ResizeMode.NoResize;
                    w.Topmost = true;
                    // Passing through Normal makes an already-maximized window maximize again
                    // under the new borderless style.
                    w.WindowState = WindowState.Normal;
                    w.WindowState = WindowState.Maximized;
                    // Keeps the display awake while fullscreen; undone on exit.
                    WindowStatus.DisableDisplayTimeout();
                }));
            }
        }

        /// <summary>
        /// Gets the remove playlist item command.
        /// </summary>
        /// <value>
        /// The remove playlist item command.
        /// </value>
        public DelegateCommand RemovePlaylistItemCommand
        {
            get
            {
                return m_RemovePlaylistItemCommand ?? (m_RemovePlaylistItemCommand = new DelegateCommand(arg =>
                {
                    // Arguments that are not playlist entries, or whose MediaSource cannot be
                    // parsed as a URI, are ignored.
                    var item = arg as CustomPlaylistEntry;

                    if(item != null 
                        && Uri.TryCreate(item.MediaSource, UriKind.RelativeOrAbsolute, out var itemUri))
                    {
                        // Removes entries by media source, then persists the playlist, so the
                        // removal survives a restart.
                        App.ViewModel.Playlist.Entries.RemoveEntryByMediaSource(itemUri);
                        App.ViewModel.Playlist.Entries.SaveEntries();
                    }
                }));
            }
        }
    }
}
