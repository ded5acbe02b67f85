// Missing from the first commit: the host AudioPlayer plays on. Its MediaPlayers live on one thread of their own that runs a
// WPF dispatcher, so a file opens and plays while the UI thread waits (WaveDisplay sleeps a second before it plays).
// FyceHtrOxU (the obfuscated name AudioPlayer calls) runs an action on that thread and waits for it.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;

namespace MediaPlayback
{
    public sealed class MediaPlayerHost
    {
        private static readonly Lazy<MediaPlayerHost> instance = new Lazy<MediaPlayerHost>(() => new MediaPlayerHost());

        public static MediaPlayerHost Instance { get { return instance.Value; } }

        private readonly Dispatcher dispatcher;

        private MediaPlayerHost()
        {
            var started = new ManualResetEvent(false);
            Dispatcher threadDispatcher = null;
            var thread = new Thread(() =>
            {
                threadDispatcher = Dispatcher.CurrentDispatcher;
                started.Set();
                Dispatcher.Run();
            });
            thread.IsBackground = true;
            thread.Name = "MediaPlayerHost";
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.WaitOne();
            dispatcher = threadDispatcher;
        }

        /// <summary>Runs the action on the players' thread and waits until it is done.</summary>
        public void FyceHtrOxU(Action action)
        {
            dispatcher.Invoke(action);
        }

        /// <summary>Queues the action on the players' thread.</summary>
        public void InvokeAsyncOnUiThread(Action action)
        {
            dispatcher.BeginInvoke(action);
        }

        /// <summary>A player on the players' thread with the file opened (its length known), or failed to open.</summary>
        public MediaPlayer LoadFromFile(string fileName)
        {
            var opened = new ManualResetEvent(false);
            MediaPlayer player = null;
            FyceHtrOxU(() =>
            {
                player = new MediaPlayer();
                player.MediaOpened += (s, e) => opened.Set();
                player.MediaFailed += (s, e) => opened.Set();
                player.Open(new Uri(Path.GetFullPath(fileName)));
            });
            opened.WaitOne(TimeSpan.FromSeconds(10));
            return player;
        }

        /// <summary>A player of the media file embedded in the assembly as "namespace.file" (copied to a temporary file:
        /// MediaPlayer opens URIs only).</summary>
        public MediaPlayer LoadEmbeddedResource(Assembly assembly, string assemblyNamespace, string mediaFile)
        {
            string fileName = Path.Combine(Path.GetTempPath(), assembly.GetName().Name + "." + assemblyNamespace + "." + mediaFile);
            using (Stream resource = assembly.GetManifestResourceStream(assemblyNamespace + "." + mediaFile))
            using (Stream file = File.Create(fileName))
            {
                resource.CopyTo(file);
            }
            return LoadFromFile(fileName);
        }
    }
}
