/*
 * Runs delegates one at a time, in the order they were queued, on whichever thread calls
 * ProcessQueue. Other threads add work with Post or InvokeAndWait; both append to the shared
 * linked list under its lock and set the work event to wake the loop. The loop takes items off the
 * front and runs each one outside the queue lock. Stopping sets a flag and wakes the loop, which
 * then sets the stopped event that Shutdown waits on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Calbevan.Loger;

namespace Dispatching
{
    //Runs queued delegates one at a time on the thread that calls ProcessQueue
    internal class WorkDispatcher
    {
        //Stops the processing loop
        bool _stopRequested;

        //To wait for shut down
        readonly object _stoppedSignal;

        //To wake the worker when work arrives or a stop is requested
        readonly object _workSignal;

        //Requests to be run
        readonly LinkedList<WorkItem> _requests;

        //Held while the queue is being processed
        readonly object _runLock;

        //The thread that processes the queue
        object _ownerThread;

        /// <summary>
        /// Holding _runLock for the whole loop means a second caller blocks here until the first
        /// loop has ended.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void ProcessQueue()
        {
            object runLock = _runLock;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(runLock, ref lockTaken);

                //Represents the request to be run
                WorkItem x = default(WorkItem);

                // Recorded before any item runs, so IsOnOwnerThread returns true from inside
                // handlers.
                _ownerThread = GetCurrentThread();

                // The stop flag is checked only between items, so an item that has started always
                // finishes, and anything still queued stays unrun.
                while (!_stopRequested)
                {
                    lock (_requests)
                    {
                        LinkedListNode<WorkItem> first = _requests.First;
                        if (first != null)
                        {
                            //Get the next work item
                            x = first.Value;
                            // Removing the item while the lock is still held keeps two callers
                            // from racing on the list.
                            DequeueFirst(_requests);
                        }
                        else
                        {
                            //Nothing to run
                            x.Handler = null;
                            // Completion is left as it is, which is harmless because only Handler
                            // is tested below.
                            x.Arguments = null;
                        }
                    }

                    //Run outside of the lock
                    if (x.Handler == null)
                    {
                        // Waits only when the queue was empty. Example: three Posts made while an
                        // item runs set the auto-reset event three times but leave it signalled
                        // once, and the loop still runs all three because it drains the list
                        // before it waits.
                        WaitForSignal(_workSignal);
                    }
                    else
                    {
                        try
                        {
                            // DynamicInvoke binds the argument array to the delegate's parameters
                            // at run time and reports a mismatch as an exception.
                            InvokeDelegate(x.Handler, x.Arguments);
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged and swallowed so one failing item does not
                            // end the loop.
                            Log.Instance.WriteNew(ex);
                        }
                        finally
                        {
                            if (x.Completion != null)
                            {
                                // Signalled in finally, so an InvokeAndWait caller is released
                                // even when the handler throws.
                                SignalEvent(x.Completion);
                            }
                        }
                    }
                }
                // Reached only after a stop request, and it releases the thread blocked in
                // Shutdown.
                SignalEvent(_stoppedSignal);
            }
            finally
            {
                // lockTaken guards the exit, so the lock is released only if Enter actually took
                // it.
                if (lockTaken) ExitLock(runLock);
            }
        }

        //Checks for thread access
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IsOnOwnerThread()
        {
            return GetCurrentThread() == _ownerThread;
        }

        //Stops the worker thread gracefully
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Shutdown()
        {
            _stopRequested = true;
            SignalEvent(_workSignal);
            // Blocks until the loop has set _stoppedSignal. SignalStop below does the same without
            // waiting.
            WaitForSignal(_stoppedSignal);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SignalStop()
        {
            _stopRequested = true;
            SignalEvent(_workSignal);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void InvokeAndWait(Delegate e, params object[] parameters)
        {
            var doneSignal = new ManualResetEvent(false);

            var requests = _requests;
            bool p = false;
            try
            {
                Monitor.Enter(requests, ref p);
                // Each call gets its own manual-reset event, so each waiter is matched to its own
                // item.
                _requests.AddLast(new WorkItem { Handler = e, Arguments = parameters, Completion = doneSignal });
                SignalEvent(_workSignal);
            }
            finally
            {
                if (p) ExitLock(requests);
            }
            // Waits outside the queue lock because the worker needs that lock to dequeue this
            // item.
            WaitForSignal(doneSignal);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void Post(Delegate e, params object[] parameters)
        {
            var requests = _requests;
            bool p = false;
            try
            {
                Monitor.Enter(requests, ref p);
                _requests.AddLast(new WorkItem { Handler = e, Arguments = parameters });
                SignalEvent(_workSignal);
            }
            finally
            {
                if (p) ExitLock(requests);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public WorkDispatcher()
        {
            _stopRequested = false;
            _stoppedSignal = new ManualResetEvent(false);
            // Auto-reset, so each wait by the loop consumes one signal.
            _workSignal = new AutoResetEvent(false);

            //Prepare the work queue
            _requests = new LinkedList<WorkItem>();

            _runLock = new Object();
            _ownerThread = null;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object GetCurrentThread()
        {
            return Thread.CurrentThread;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void DequeueFirst(object e) => ((LinkedList<WorkItem>)e).RemoveFirst();
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void ExitLock(object e)
        {
            Monitor.Exit(e);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool WaitForSignal(object e) => (((WaitHandle)e).WaitOne());
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static object InvokeDelegate(object e, object o) => (((Delegate)e).DynamicInvoke((object[])o));
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool SignalEvent(object e) => (((EventWaitHandle)e).Set());

        //Struct for requests
        private struct WorkItem
        {
            public Delegate Handler;
            public object[] Arguments;
            public ManualResetEvent Completion;
        }
    }
}
