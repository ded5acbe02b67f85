/*
 * Lists the events a communication feature can raise. Values run from 0 upward in declaration
 * order, so inserting a member shifts every later value.
 */
namespace Calbevan.Feature.Base.Communication
{
    public enum EnEvent
    {
        OnCommunicationConnect,
        OnCommunicationDisconnect,
        OnTest,
        OnGetMethods,
        OnException,
        OnGetUSSDResponse,
        OnGetMessage,
        OnGetDelivery
    }
}
