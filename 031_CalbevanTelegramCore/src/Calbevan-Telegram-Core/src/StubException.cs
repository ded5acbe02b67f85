using System;

namespace StubExceptions
{
	internal class StubException : Exception
	{
	}
}
