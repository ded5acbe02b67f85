using System;
using System.Collections.Generic;

namespace SrvIdCaller
{
    ///<summary>
    /// واسط کارکردی انواع دستگاه های بومی و استاندارد تلفن
    ///</summary>
    public interface ICallerIDDevice
    {
        ///<summary>
        ///برای تست فرضی شماره خط فرضی
        ///</summary>
        void FakeRing(int ring);

        ///<summary>
        ///برای تست فرضی شماره خط فرضی همراه با شماره تلفن و تاریخ دریافتی فرضی
        ///</summary>
        void FakeCallerID(int line, string call, string date);

        ///<summary>
        ///سری روداد های کارت فیزیکی
        ///</summary>
        event EventHandler<EventArgPhone> OnRing;
        /// <summary>
        /// Per-line events carry EventArgPhone, and key presses carry the key as well. Device
        /// connect and disconnect carry EventArgDevice.
        /// </summary>
        event EventHandler<EventArgPhone> OnCallerIDRecive;
        event EventHandler<EventArgPhone> OnLineDisconnected;
        event EventHandler<EventArgDevice> OnDeviceDisconnected;
        event EventHandler<EventArgDevice> OnDeviceConnected;
        event EventHandler<EventArgPhone> OnHookOff;
        event EventHandler<EventArgPhone> OnHookOn;
        event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;

        string SerialNumber { get; }
        enDeviceType Type { get; }
        bool isConnected { get; }
        List<IPhoneLine> Lines { get; }
        
        ///<summary>
        ///بررسی اینکه آیا خط مشخص شده متعلق به دستگاه جاری می باشد یا خیر؟
        ///</summary>
        bool IsMyLine(int lineNumber);
        /// <summary>
        /// EventArgDevice.ToStringMinimal returns this value unchanged.
        /// </summary>
        string ToStringMinimal();
        string ToString();
        void DisConnect();
        void Connect();
    }
}
