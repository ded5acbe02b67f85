// Test helper (not a test): a pseudo-terminal that stands for a scale's serial port. The scale features open "Com<n>";
// the slave side is linked under that name in the feature host's working folder (bin/), the test talks on the master side.
// Mono's SerialPort sets the DTR/RTS lines, which a pseudo-terminal lacks: start the host with UsePtyShim() first, which
// preloads tests/Calbevan.Feature.Scale.Calmenia.Tests/ptymodem.c (built by the test project into its output).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Calbevan.Tests
{
    public sealed class PtyPort : IDisposable
    {
        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern int poll(long[] fds, int count, int timeout);
        [DllImport("libc")] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int symlink(string target, string link);

        private readonly int fd;
        private readonly string link;
        private readonly StringBuilder pending = new StringBuilder();

        /// <summary> n of the name "Com&lt;n&gt;" the port is linked under </summary>
        public int Number { get; }

        public PtyPort(string folder)
        {
            fd = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
            if (fd < 0 || grantpt(fd) != 0 || unlockpt(fd) != 0)
                throw new InvalidOperationException("no pseudo-terminal");
            var termios = new byte[256];
            tcgetattr(fd, termios);
            cfmakeraw(termios);
            tcsetattr(fd, 0, termios);
            var slave = Marshal.PtrToStringAnsi(ptsname(fd));
            for (Number = new Random().Next(100, 900); symlink(slave, Path.Combine(folder, "Com" + Number)) != 0; Number++)
                if (Number > 999)
                    throw new InvalidOperationException("no free Com<n> name in " + folder);
            link = Path.Combine(folder, "Com" + Number);
        }

        /// <summary> Makes the processes started from now on (the feature host) preload the pseudo-terminal shim </summary>
        public static void UsePtyShim()
        {
            Environment.SetEnvironmentVariable("LD_PRELOAD", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libptymodem.so"));
        }

        /// <summary> What the scale sends </summary>
        public void Write(string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            write(fd, bytes, (IntPtr)bytes.Length);
        }

        /// <summary> The next line the feature wrote to the scale (without its line end), or null after the timeout </summary>
        public string ReadLine(int timeoutMilliseconds = 10000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            var buffer = new byte[256];
            while (pending.ToString().IndexOf('\n') < 0)
            {
                var pollfd = new[] { (long)fd | (1L << 32) }; // struct pollfd { int fd; short events = POLLIN; short revents; }
                if (DateTime.Now > until)
                    return null;
                if (poll(pollfd, 1, 100) <= 0)
                    continue;
                var count = (int)read(fd, buffer, (IntPtr)buffer.Length);
                if (count > 0)
                    pending.Append(Encoding.ASCII.GetString(buffer, 0, count));
            }
            var text = pending.ToString();
            var end = text.IndexOf('\n');
            pending.Remove(0, end + 1);
            return text.Substring(0, end).TrimEnd('\r');
        }

        public void Dispose()
        {
            File.Delete(link);
            close(fd);
        }
    }
}
