/*
 * Subtype of PhoneFormatException, raised when the ten-character tail doesn't start with 9.
 */
using PhoneFormatErrors;

namespace PhoneNumberErrors
{
	internal class PhoneNumberException : PhoneFormatException
	{
		public PhoneNumberException(string message) : base(message)
		{
		}
	}
}
