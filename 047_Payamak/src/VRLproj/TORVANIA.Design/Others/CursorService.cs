/*
 * Shows the WPF wait cursor app-wide and clears it once the dispatcher goes idle, so callers only
 * turn it on.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Sms.Design
{


	public static class CursorService
	{
		static bool mBusy;

		public static void SetBusyState()
		{
			SetBusyState(true);
		}

		static void SetBusyState(bool busy)
		{
			// Calls while already busy do nothing, so only one reset timer is pending.
			if (busy != mBusy)
			{
				mBusy = busy;
				Mouse.OverrideCursor = busy ? Cursors.Wait : null;

				if (mBusy)
				{
					// This constructor starts the timer; at ApplicationIdle priority its tick runs
					// only after queued higher-priority work.
					new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, delegate (object s, System.EventArgs e)
										{
											DispatcherTimer t = s as DispatcherTimer;
											if (t != null)
											{
												SetBusyState(false);
												// Stopping keeps the zero-interval timer from
												// ticking again.
												t.Stop();
											}
										}, Application.Current.Dispatcher);
				}
			}
		}
	}
}
