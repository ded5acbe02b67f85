using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using Calbevan.UnhandledExceptionHandler;
using Calbevan.UnhandledExceptionHandler.Classes;
using Xunit;

namespace Calbevan.UnhandledExceptionHandler.Tests
{
    /// <summary> BindingListener turns the binding errors WPF traces (a message, then one "name=value" line per trace
    /// option) into a BindingException. WPF traces them on PresentationTraceSources.DataBindingSource; here a TraceSource
    /// of the same level writes them the same way. </summary>
    public class BindingListenerTests
    {
        /// <summary>
        /// WPF follows each error message with one name=value line per option set. All six are set,
        /// so the exception can carry ProcessId, Timestamp, DateTime and Callstack.
        /// </summary>
        private const TraceOptions AllOptions = TraceOptions.LogicalOperationStack | TraceOptions.DateTime | TraceOptions.Timestamp
            | TraceOptions.ProcessId | TraceOptions.ThreadId | TraceOptions.Callstack;

        private static TraceSource DataBindingSource()
        {
            // Mono's WindowsBase does not implement PresentationTraceSources.Refresh, which the constructor calls first: the
            // listener is made without its constructor, which then does its other steps.
            var listener = (BindingListener)FormatterServices.GetUninitializedObject(typeof(BindingListener));
            // The options decide which lines follow each message. CountPendingOptions is invoked
            // only after they are set.
            listener.TraceOutputOptions = AllOptions;
            typeof(BindingListener).GetProperty("IsAwaitingMessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(listener, true);
            typeof(BindingListener).GetMethod("CountPendingOptions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(listener, null);

            // "System.Windows.Data" is the name of WPF's data binding source. Clearing the
            // listeners drops the default one, so only BindingListener receives the events.
            var source = new TraceSource("System.Windows.Data", SourceLevels.Error);
            source.Listeners.Clear();
            source.Listeners.Add(listener);
            return source;
        }

        [Fact]
        public void BindingError_IsThrownWithItsMessageAndTraceDetails()
        {
            var source = DataBindingSource();

            var exception = Assert.Throws<BindingException>(() =>
                source.TraceEvent(TraceEventType.Error, 40, "BindingExpression path error: 'Title' property not found on 'object'"));

            Assert.Equal("BindingExpression path error: 'Title' property not found on 'object'", exception.Message);
            Assert.Equal(Process.GetCurrentProcess().Id, exception.Information.ProcessId);
            Assert.True(exception.Information.Timestamp > 0);
            // Within minutes of now, which allows for slow runs and nothing more.
            Assert.True(Math.Abs((DateTime.Now - exception.Information.DateTime).TotalMinutes) < 5);
            Assert.False(string.IsNullOrEmpty(exception.Information.Callstack));
        }

        [Fact]
        public void HarmlessBindingErrors_AreNotThrown_AndTheNextErrorStillIs()
        {
            var source = DataBindingSource();

            // These two known errors are not thrown. Their option lines must still be taken in, or
            // the error 40 after them would not be thrown.
            source.TraceEvent(TraceEventType.Error, 17, "Cannot get 'Item[]' value (type 'ValidationError') from '(Validation.Errors)'");
            source.TraceEvent(TraceEventType.Error, 4, "Cannot find source for binding with reference 'RelativeSource FindAncestor, "
                + "AncestorType='System.Windows.Controls.ItemsControl''. BindingExpression:Path=HorizontalContentAlignment;");

            Assert.Throws<BindingException>(() => source.TraceEvent(TraceEventType.Error, 40, "BindingExpression path error"));
        }
    }
}
