/*
 * Base for the phone format exceptions; its Message just returns the base text.
 */
using System;

namespace BaseExceptions
{
	internal class BaseMessageException : Exception
	{
		public BaseMessageException(string message) : base(message)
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
