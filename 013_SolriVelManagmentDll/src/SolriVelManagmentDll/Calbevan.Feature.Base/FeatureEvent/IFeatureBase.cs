using System;
using Calbevan.Communication.IPC;

namespace Calbevan.Feature.Base
{
    /// <summary>
    /// Specifies the mthod what every feature must inprement
    /// </summary>
    public interface IFeatureBase
    {
        event EventHandler<EventArgsOnEvent> OnEvent;
        /// <summary>
        /// The owner is an object here, while the device interfaces take DeviceBaseInfo.
        /// </summary>
        void Connect(object owner);
        void Test(object owner, MessageParameterItem<string> e);


        void OnMethodBegin(object owner);
        void OnMethodEnd(object owner);

    }
}
