/*
 * Pairs an auto-reset event with a Response slot; Wait blocks up to the given milliseconds, and
 * each Set releases one waiter.
 */
using System.Threading;

namespace Calbevan.Tray.Defines
{
    public class ResponseEvent
    {
		public ResponseEvent()
		{
			Event = new AutoResetEvent( false );
		}
		public AutoResetEvent Event { get; set; }
		public object Response { get; set; }
		public void Wait( int time )
		{
			Event.WaitOne( time );
		}
		public void Set()
		{
			 Event.Set();
		}
    }
}
