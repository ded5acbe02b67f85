/*
 * Internal exception that holds only a message, with no other members.
 */
using System;

namespace StubExceptions
{
	internal class StubException : Exception
	{
		public StubException(string message) : base(message)
		{
		}
	}
}
