/*
 * Listens to the WPF data-binding trace source and turns error traces into a thrown
 * BindingException. It expects each traced error as a run of WriteLine calls: first the message,
 * then one line per enabled TraceOutputOptions flag. IsAwaitingMessage marks that the next line
 * starts a new message, and PendingOptionCount counts the option lines still expected. When the
 * count reaches zero, the collected strings are parsed into a BindingExceptionInformation, and
 * unless the message matches one of two filter strings, the exception is thrown from inside
 * WriteLine to the code that wrote the trace.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Reflection;
using Calbevan.UnhandledExceptionHandler;
using Calbevan.UnhandledExceptionHandler.Classes;
using global::System.Runtime.CompilerServices;

namespace Calbevan.UnhandledExceptionHandler
{
	public sealed class BindingListener : DefaultTraceListener
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string callstack;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string dateTime;

		/// <summary>
		/// Number of option lines still expected for the current message; it is refilled from the
		/// enabled flags each time it reaches zero.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pendingOptionCount;

		/// <summary>
		/// True when the next WriteLine starts a new message rather than supplying an option value.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool isAwaitingMessage;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string logicalOperationStack;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string message;

		/// <summary>
		/// These fields are strings because WriteLine fills them by reflection with raw text; they
		/// are parsed only when the exception is built, and they are never cleared between
		/// messages.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string processId;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string threadId;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string timestamp;


		private string Callstack
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => callstack;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => callstack = value;
		}

		private string DateTime
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => dateTime;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => dateTime = value;
		}

		private int PendingOptionCount
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => pendingOptionCount;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => pendingOptionCount = value;
		}

		private bool IsAwaitingMessage
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => isAwaitingMessage;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => isAwaitingMessage = value;
		}

		private string LogicalOperationStack
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => logicalOperationStack;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => logicalOperationStack = value;
		}

		private string Message
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => message;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => message = value;
		}

		private string ProcessId
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => processId;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => processId = value;
		}

		private string ThreadId
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => threadId;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => threadId = value;
		}

		private string Timestamp
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => timestamp;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => timestamp = value;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public BindingListener(TraceOptions options)
		{
			// The first line written after construction is taken as a message.
			IsAwaitingMessage = true;
			// Refresh forces the trace settings to be reread before the listener is added, and
			// level Error lets only Critical and Error events reach it.
			PresentationTraceSources.Refresh();
			PresentationTraceSources.DataBindingSource.Listeners.Add(this);
			PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Error;
			// TraceOutputOptions must be set before CountPendingOptions runs, because the count is
			// derived from it.
			TraceOutputOptions = options;
			CountPendingOptions();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void CountPendingOptions()
		{
			// Adds one for each enabled non-zero flag to the current count. Callers invoke it only
			// while the count is zero, so in effect it resets the count. For example, DateTime |
			// ThreadId gives 2.
			foreach (TraceOptions option in Enum.GetValues(typeof(TraceOptions)))
			{
				// Skips None, because its zero value would always pass the mask test in
				// IsOptionEnabled.
				bool isRealOption = (int)option != 0;
				if (!isRealOption)
				{
					continue;
				}
				PendingOptionCount = PendingOptionCount + IsOptionEnabled(option);
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int IsOptionEnabled(TraceOptions option)
		{
			// Returns 1 when all bits of option are set in TraceOutputOptions and 0 otherwise, so
			// the results can be summed.
			return (TraceOutputOptions & option) == option ? 1 : 0;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void WriteLine(string message)
		{
			if (IsAwaitingMessage)
			{
				// Stores the message and switches to collecting option lines.
				Message = message;
				IsAwaitingMessage = false;
			}
			else
			{
				// Splits on the separator returned by Afacbihixx(0). A line without that separator
				// is taken as the logical operation stack. Otherwise parts[0] names the property
				// and parts[1] is its value, and any further parts are ignored.
				string[] parts = message.Split(new string[] { j37Kw0hotbK1sCbhlG.WArUhvsr98QE5PqJBT.Afacbihixx(0) }, StringSplitOptions.None);
				if (parts.Length == 1)
				{
					LogicalOperationStack = parts[0];
				}
				else
				{
					// Looks up a non-public instance property by name, ignoring case, so parts[0]
					// must match one of the private string properties here; GetProperty gives null
					// for an unknown name, and SetValue rejects a string for the int or bool
					// properties.
					GetType().GetProperty(parts[0], BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, parts[1], null);
				}
				// Each option line uses up one expected line, whichever branch handled it.
				PendingOptionCount = PendingOptionCount - 1;
			}

			Flush();
			// Lines are still expected for this message, so wait for the next call.
			if (PendingOptionCount != 0)
			{
				return;
			}

			// State is reset before the filter check, so it is ready for the next message even
			// when the throw below unwinds the caller.
			IsAwaitingMessage = true;
			CountPendingOptions();
			// The message is upper-cased and compared with two strings from Afacbihixx. A message
			// containing either one is dropped, and any other message throws.
			if (!Message.ToUpper().Contains(j37Kw0hotbK1sCbhlG.WArUhvsr98QE5PqJBT.Afacbihixx(6))
				&& !Message.ToUpper().Contains(j37Kw0hotbK1sCbhlG.WArUhvsr98QE5PqJBT.Afacbihixx(44)))
			{
				// DateTime, ProcessId, ThreadId and Timestamp must hold text these Parse calls
				// accept. Fields that this message did not refresh keep values from an earlier
				// message.
				throw new BindingException(Message, new BindingExceptionInformation(Callstack, System.DateTime.Parse(DateTime), LogicalOperationStack, int.Parse(ProcessId), int.Parse(ThreadId), long.Parse(Timestamp)));
			}
		}
	}
}
