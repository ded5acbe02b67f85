using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace componentnew.Tests
{
    // Runs a test body as a WinForms program runs it: with the WinForms synchronization context, pumping messages while it waits.
    static class Ui
    {
        public static void Run(Action body)
        {
            SynchronizationContext old = SynchronizationContext.Current;
            // Work the control posts comes back to this thread and runs when Until pumps messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try { body(); }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
        }

        public static void Until(Func<bool> done, string what)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                // Gives up after 60 s.
                if (sw.Elapsed > TimeSpan.FromSeconds(60)) throw new TimeoutException(what);
                // Posted updates only run while this thread pumps messages.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Let the control's worker threads post their last updates.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }
    }
}
