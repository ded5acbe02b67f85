/*
 * Subclass of ExceptionAdapterNotInstall that can be created only with a message.
 */
namespace SrvIdCaller.Exceptions
{
    class ExceptionAdapterNotInstallPos : ExceptionAdapterNotInstall
    {
        public ExceptionAdapterNotInstallPos(string message) : base(message) { }
    }
}
