/*
 * Internal exception whose Message override returns the base message unchanged.
 */
using System;

namespace MessageExceptions
{
	internal class MessageException : Exception
	{
		public MessageException(string message) : base(message)
		{
		}

		public override string Message
		{
			get
			{
				return base.Message;
			}
		}
	}
}
