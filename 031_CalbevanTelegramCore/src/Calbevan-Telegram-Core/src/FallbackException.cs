using System;

namespace FallbackExceptions
{
	internal class FallbackException : Exception
	{
	}
}
