/*
 * A WPF user control that plays the WAV file named by its bound WavFilePath property and shows a
 * looping clock animation while the audio plays. Clicking play redirects the path from the
 * SavedWAVs folder to SavedWAVsNoise, replaces any earlier AudioPlayer, and starts both playback
 * and the animation. The end of playback and the stop button both go through NStop, which stops
 * the player and the animation. The player field is the playback state these handlers share.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Calbevan.Loger;
using Sms.Controls.MyUserControl.WavControl;

namespace Sms.Controls.MyUserControl
{
    /// <summary>
    /// Interaction logic for WaveDisplay.xaml
    /// </summary>
    public partial class WaveDisplay : INotifyPropertyChanged
    {
        #region WavFilePath Property
        /// <summary>
        /// Binds two-way by default, so the path rewrite done on play flows back to a bound source
        /// without the binding stating Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty WavFilePathProperty =
            DependencyProperty.Register("WavFilePath", typeof(string), typeof(WaveDisplay), new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });
        #endregion

        #region Properties

        /// <summary>
        /// Null until the first play, and set back to null when NStop stops a player that is still
        /// playing.
        /// </summary>
        private AudioPlayer player;
        private string WavFileOrg = "";
        public String WavFilePath
        {
            get { return (string)GetValue(WavFilePathProperty); }
            set { SetValue(WavFilePathProperty, value); }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaveDisplay()
        {

            InitializeComponent();

            {
                // The loader GIF is read from Resources\Images beside the executable, whose folder
                // is everything before the last backslash of the executable path.
                mygif.Source = new Uri(System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf(@"\")) + @"\Resources\Images\clockloader.gif");
                mygif.MediaEnded += new RoutedEventHandler(Element_MediaEnded);
                // Manual behaviour keeps the animation idle until play is clicked, and
                // Element_MediaEnded restarts it so it loops.
                mygif.LoadedBehavior = MediaState.Manual;
                mygif.UnloadedBehavior = MediaState.Manual;
                player = null;
            }
        }

        #region Event Handler
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (WavFilePath != null && WavFilePath != "")
                {
                    // A missing file is ignored silently, so no player is created and the
                    // animation stays stopped.
                    if (!File.Exists(WavFilePath))
                        return;

                    // Example: C:\x\SavedWAVs\a.wav becomes C:\x\SavedWAVsNoise\a.wav. A second
                    // click leaves it as is, since the new text no longer contains "SavedWAVs\".
                    WavFilePath = WavFilePath.Replace(@"SavedWAVs\", "SavedWAVsNoise\\");

                    if (player != null)
                    {
                        // Unhooking first keeps the old player's end event from calling NStop on
                        // the new playback.
                        player.PlaybackEnded -= player_PlaybackEnded;
                        if (player.IsPlaying)
                            player.Stop();
                    }

                    player = new AudioPlayer(WavFilePath, false);

                    player.PlaybackEnded += player_PlaybackEnded;
                    // Blocks the calling thread for one second before checking whether playback
                    // has already begun.
                    Thread.Sleep(1000);
                    if (!player.IsPlaying)
                        player.Play();

                    mygif.Play();
                    mygif.ScrubbingEnabled = true;
                }


            }
            catch (Exception exc)
            {
                // Exceptions are logged rather than rethrown, so a failed play leaves the control
                // usable.
                Log.Instance.WriteNew(LogMesssageType.Error, exc);
            }
        }

        private void player_PlaybackEnded(object sender, EventArgs e)
        {
            NStop();


        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            NStop();
        }

        private void NStop()
        {
            if (player != null && player.IsPlaying)
            {
                player.Stop();
                player.PlaybackEnded -= player_PlaybackEnded;
                player = null;
            }
            mygif.Stop();
            mygif.ScrubbingEnabled = false;
        }
        private void Element_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Restarts the GIF at one second rather than zero each time it ends.
            mygif.Position = new TimeSpan(0, 0, 1);
            mygif.Play();
        }
        #endregion

        #region NotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
