/*
 * Plays a sound loaded through MediaPlayerHost, from a file path or an assembly resource, and
 * detects the end of playback with a DispatcherTimer whose interval equals the media length.
 * Volume, length and position access, and the restart in Play, are passed as delegates to
 * MediaPlayerHost.Instance.FyceHtrOxU. On each timer tick the player either restarts the media,
 * when IsLooped is set, or raises PlaybackEnded on this object's Dispatcher. Play must run before
 * the timer exists, so Stop does nothing until Play has been called.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using MediaPlayback;

namespace Sms.Controls.MyUserControl.WavControl
{
    /// <summary>
    /// <para>アセンブリに含まれる音声ファイル（wav/mp3）を再生する機能を提供します。.NET Frameworkのversion 4.0以降であれば利用可能です。</para>
    /// </summary>
    public class AudioPlayer : DispatcherObject
    {
        /// <summary>
        /// Both constructors replace this initial instance with the player returned by
        /// MediaPlayerHost.
        /// </summary>
        protected readonly MediaPlayer m_player = new MediaPlayer();
        /// <summary>
        /// Set around each restart of the media so that OnTimerTick returns early while it is true.
        /// </summary>
        private bool m_isSwitching = false;

        /// <summary>
        /// メディアが再生中であるかを示す値を取得します。
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// メディアを繰り返し再生するかを示す値を取得または設定します。
        /// </summary>
        public bool IsLooped { get; set; }

        /// <summary>
        /// The getter returns this cached value, the last one assigned, rather than reading the
        /// player's volume.
        /// </summary>
        private double m_volume;

        /// <summary>
        /// 音量を取得または設定します。最小値は0、最大値は1です。
        /// </summary>
        public double Volume
        {
            get
            {
                return m_volume;
            }
            set
            {
                MediaPlayerHost.Instance.FyceHtrOxU(new Action(() => m_player.Volume = value));
                m_volume = value;
            }
        }

        private Duration? m_length = null;

        /// <summary>
        /// メディアの長さを取得します。
        /// </summary>
        public Duration Length
        {
            get
            {
                // NaturalDuration is read only once and then cached, so the timer interval and
                // later reads all use that first value.
                if (!m_length.HasValue) MediaPlayerHost.Instance.FyceHtrOxU(new Action(() => m_length = m_player.NaturalDuration));
                return m_length.Value;
            }
        }

        /// <summary>
        /// メディアの再生位置を取得または設定します。
        /// </summary>
        public TimeSpan Position
        {
            get
            {
                TimeSpan pos = default(TimeSpan);
                // The local is written by the delegate, so the result stays TimeSpan.Zero unless
                // the delegate has run before FyceHtrOxU returns.
                MediaPlayerHost.Instance.FyceHtrOxU(new Action(() => pos = m_player.Position));
                return pos;
            }
            set
            {
                MediaPlayerHost.Instance.FyceHtrOxU(new Action(() => m_player.Position = value));
            }
        }

        private DispatcherTimer m_timer = null;

        /// <summary>
        /// パスを指定してAudioPlayerを初期化します。
        /// </summary>
        public AudioPlayer(string fileName, bool looping = false)
        {
            m_player = MediaPlayerHost.Instance.LoadFromFile(fileName);

            SetupPlayer(looping);
        }

        /// <summary>
        /// アセンブリと、名前空間、パスを指定してAudioPlayerを初期化します。
        /// </summary>
        /// <param name="assemblyNamespace">
        /// アセンブリと名前空間は別で扱われます。
        /// </param>
        public AudioPlayer(Assembly assembly, string assemblyNamespace, string mediaFile, bool looping = false)
        {
            m_player = MediaPlayerHost.Instance.LoadEmbeddedResource(assembly, assemblyNamespace, mediaFile);

            SetupPlayer(looping);
        }

        private void SetupPlayer(bool e)
        {
            IsLooped = e;
            IsPlaying = false;
            // Assigning through the Volume property sets both the player's volume and m_volume to
            // 1.
            MediaPlayerHost.Instance.FyceHtrOxU(new Action(() => Volume = 1d));
        }

        /// <summary>
        /// 再生が開始された時発生します。
        /// </summary>
        public event EventHandler Playing;

        /// <summary>
        /// Playingイベントを発生させます。
        /// </summary>
        protected virtual void OnPlaying(EventArgs playing)
        {
            if (Playing != null) Playing(this, playing);
        }

        /// <summary>
        /// 再生が終了した時発生します。IsLoopedが有効な場合は繰り返し再生します。
        /// </summary>
        public event EventHandler<EventArgs> PlaybackEnded;

        /// <summary>
        /// 再生が終了した時の処理。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer interval is the media length, so each tick marks one full play-through of
            // the sound.
            if (m_isSwitching) return;
            // Stopped first so that the timer does not tick again while the loop or end decision
            // is handled.
            m_timer.Stop();
            if (IsLooped)
            {
                m_isSwitching = true;
                // The restart is queued, so the timer on the next line may begin counting before
                // Stop and Play actually run.
                MediaPlayerHost.Instance.InvokeAsyncOnUiThread(new Action(() =>
                {
                    m_player.Stop();
                    m_player.Play();
                }));
                m_timer.Start();
                m_isSwitching = false;
            }
            else
            {
                OnPlaybackEnded();
            }
        }

        private void OnPlaybackEnded()
        {
            IsPlaying = false;
            if (PlaybackEnded != null)
            {
                // Listeners run on the thread that owns this object: directly if already on it,
                // otherwise the call is queued with BeginInvoke.
                if (Dispatcher.CheckAccess())
                {
                    PlaybackEnded(this, EventArgs.Empty);
                }
                else
                {
                    Dispatcher.BeginInvoke(new Action(() => PlaybackEnded(this, EventArgs.Empty)), new object[0]);
                }
            }
        }

        public void Play()
        {
            // The timer is created on the first call only, with its interval fixed from Length at
            // that time.
            if (m_timer == null)
            {
                m_timer = new DispatcherTimer();
                m_timer.Interval = Length.TimeSpan;
                m_timer.Tick += OnTimerTick;
            }
            // Stopping and restarting the timer makes the next tick fall one media length after
            // this restart.
            m_timer.Stop();
            m_isSwitching = true;
            MediaPlayerHost.Instance.FyceHtrOxU(new Action(() =>
            {
                m_player.Stop();
                m_player.Play();
            }));
            m_isSwitching = false;
            m_timer.Start();
            IsPlaying = true;
        }

        /// <summary>
        /// メディアの再生を停止し、再生位置を巻き戻します。
        /// </summary>
        public void Stop()
        {
            // This also covers the case where Play was never called and m_timer is still null.
            if (!IsPlaying) return;
            m_timer.Stop();
            m_isSwitching = true;
            MediaPlayerHost.Instance.FyceHtrOxU(new Action(m_player.Stop));
            m_isSwitching = false;
            // A manual stop raises PlaybackEnded just as a natural end of playback does.
            OnPlaybackEnded();
        }
    }
}
