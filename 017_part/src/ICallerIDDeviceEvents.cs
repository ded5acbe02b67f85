using Calbevan.Feature.CallerID.Define.Interfaces;
using System;


namespace Calbevan.Feature.CallerID.Define
{
    /// <summary>
    /// Device Events
    /// </summary>
    public interface ICallerIDDeviceEvents
    {
        /// <summary>
        /// IPhoneLine has new call Info
        /// </summary>
        event EventHandler<EventArgPhone> OnCallerIDRecive;
        /// <summary>
        /// new Device Connected
        /// </summary>
        event EventHandler<EventArgDevice> OnDeviceConnected;
        /// <summary>
        /// device Disconnect
        /// </summary>
        event EventHandler<EventArgDevice> OnDeviceDisconnected;
        /// <summary>
        /// HookOff
        /// </summary>
        event EventHandler<EventArgPhone> OnHookOff;
        /// <summary>
        /// HookOn
        /// </summary>
        event EventHandler<EventArgPhone> OnHookOn;
        /// <summary>
        /// KeyPressed
        /// </summary>
        event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;
        /// <summary>
        /// Disconnect
        /// </summary>
        event EventHandler<EventArgPhone> OnLineDisconnected;
        /// <summary>
        /// Ring
        /// </summary>
        event EventHandler<EventArgPhone> OnRing;
    }
}
