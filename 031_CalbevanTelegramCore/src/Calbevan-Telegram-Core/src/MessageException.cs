using System;

namespace MessageExceptions
{
	internal class MessageException : Exception
	{
		public override string Message
		{
			get
			{
				return base.Message;
			}
		}
	}
}
