/*
 * Holds the trace details collected alongside one data-binding error message: call stack, time,
 * logical operation stack, process and thread ids, and a timestamp. Every value is passed once to
 * the internal constructor and exposed through getters whose setters are private, so code outside
 * the class cannot change them after construction.
 */
using Serialization = System.Runtime.Serialization;
using System;
using global::System.Diagnostics;
using global::System.Runtime.CompilerServices;

namespace Calbevan.UnhandledExceptionHandler.Classes
{
    [Serializable]
    public sealed class BindingExceptionInformation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string callstack;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateTime;

        /// <summary>
        /// Kept as the raw text line received, unlike the time and numeric fields, which the
        /// listener parses before construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string logicalOperationStack;

        /// <summary>
        /// Process and thread ids are ints produced by int.Parse on trace text in the listener.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int processId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int threadId;

        /// <summary>
        /// A long filled by long.Parse in the listener, passed separately from dateTime rather than
        /// computed from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long timestamp;


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal BindingExceptionInformation(string callstack, DateTime datetime, string logicalOperationStack, int processId, int threadId, long timestamp)
        {
            Callstack = callstack;
            DateTime = datetime;
            LogicalOperationStack = logicalOperationStack;
            ProcessId = processId;
            ThreadId = threadId;
            Timestamp = timestamp;
        }
        public string Callstack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => callstack;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => callstack = value;
        }
        public DateTime DateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dateTime;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => dateTime = value;
        }
        public string LogicalOperationStack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => logicalOperationStack;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => logicalOperationStack = value;
        }
        public int ProcessId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => processId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => processId = value;
        }
        public int ThreadId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => threadId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => threadId = value;
        }
        public long Timestamp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => timestamp;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => timestamp = value;
        }
    }
}
