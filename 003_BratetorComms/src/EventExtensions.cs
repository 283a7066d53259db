/*
 * Raises an event by calling each subscriber in turn. A handler whose target implements
 * ISynchronizeInvoke is queued on that target's thread with BeginInvoke; any other handler runs
 * synchronously. The value returned comes from the last handler called.
 */
using System;

namespace Bratetor.Comms
{
	public static class EventExtensions
	{
		public static object Raise(this MulticastDelegate multicastDelegate, object sender, EventArgs e)
		{
			object asyncResult = null;

			MulticastDelegate threadSafeMulticastDelegate = multicastDelegate;

			if (threadSafeMulticastDelegate != null)
			{
				foreach (var del in threadSafeMulticastDelegate.GetInvocationList())
				{
					var target = del.Target as System.ComponentModel.ISynchronizeInvoke;
					if (target != null)
					{
						asyncResult = target.BeginInvoke(del, new object[] { sender, e });
					}
					else
					{
						try
						{
							asyncResult = del.DynamicInvoke(new object[] { sender, e });
						}
						catch (System.Reflection.TargetInvocationException ex)
						{
							// An exception from a synchronous handler ends the loop, so the
							// remaining handlers are not called.
							throw new Exception("An error occured during an invocation", ex.InnerException);
						}
					}
				}
			}

			return asyncResult;
		}
	}
}
