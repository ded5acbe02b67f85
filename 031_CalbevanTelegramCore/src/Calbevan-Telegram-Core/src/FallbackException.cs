/*
 * Internal exception that carries a message and adds no other state.
 */
using System;

namespace FallbackExceptions
{
	internal class FallbackException : Exception
	{
		public FallbackException(string message) : base(message)
		{
		}
	}
}
