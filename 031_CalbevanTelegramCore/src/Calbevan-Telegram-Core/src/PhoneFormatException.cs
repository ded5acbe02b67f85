/*
 * Format error built on BaseMessageException, thrown whenever NormalizePhoneNumber fails.
 */
using BaseExceptions;

namespace PhoneFormatErrors
{
	internal class PhoneFormatException : BaseMessageException
	{
		public PhoneFormatException(string message) : base(message)
		{
		}
	}
}
