/*
 * Message types for passing caller-ID activity: a serializable package bundling a device, a line,
 * a line event and an argument list; an enum of message work codes; and an event argument that is
 * either built directly or parsed from a text message. Parsing reads a one-character version
 * prefix, and only version 1 is handled, so any other prefix leaves Work at its default Test and
 * Args null.
 */
using System;
using System.Collections.Generic;

namespace SrvIdCaller
{
    /// <summary>
    /// نحوه انتقال داده و پالس یا رویداد های واحد شمارشگر تلفن از طریق انتقال به دستگاه های تلفن
    /// </summary>
    [Serializable()]
    public class CallerIDMessagePackage
    {
        public ICallerIDDevice Device;
        public IPhoneLine Line;
        public enLineEvent Event;
        public List<object> Args;

        /// <summary>
        /// Args is always a new list owned by the package; the items of inArg are copied into it,
        /// and a null inArg leaves it empty.
        /// </summary>
        public CallerIDMessagePackage(ICallerIDDevice device, IPhoneLine inLine, enLineEvent inEvent, List<object> inArg = null)
        {
            this.Device = device;
            this.Line = inLine;
            this.Event = inEvent;
            this.Args = new List<object>();
            if( inArg!=null)
                this.Args.AddRange(inArg);
        }
    }

    /// <summary>
    /// معرفی نحوه کارکرد سرویس و غیره
    /// </summary>
    [Serializable()]
    public enum enMessageWork
    {
        Test = 0x0000,
        Hi = 0x9000,
        Version = 0x9001,
        Protocol = 0x9002,
        Bye = 0x9999,
        AckHi = 0x1F40,
        AckVersion = 0x8001,
        AckProtocol = 0x8002,
        AckBye = 0x8999,
        Devices = 0x03E9,
        NoDevice = 0x03EA,
        Lines = 0x03EB,
        NoLines = 0x03EC,
        Event = 0x03ED,
        // what the event server (054 ClsSocketClient) and its clients send
        ClientCheckClientAlive = 0x03EE,
        ClientCheckServerAlive = 0x03EF,
        SendClientDeviceEvent = 0x03F0,
        SendServerDeviceEvent = 0x03F1,
        SendClientLineEvent = 0x03F2,
    }


    [Serializable()]
    public class MessageEventArgs : EventArgs
    {
        public enMessageWork Work;
        public object Args;

        public MessageEventArgs(string v)
        {
            string ver = v.Substring(0, 1);
            switch (ver)
            {
                case "1":
                    this.MessageProcessV1(v.Substring(1));
                    break;
            }
        }

        /// <summary>
        /// Version 1 has the form MID;count;fields, where count must equal the number of
        /// comma-separated fields. For example, "1MID;3;Event,a,b" splits into MID, 3 and
        /// Event,a,b, and the three fields match the count, so Work becomes Event. A wrong part
        /// count, a missing MID, a non-numeric count or a mismatch returns early and leaves Work as
        /// Test.
        /// </summary>
        private void MessageProcessV1(string value)
        {
            char[] delChars = { ';' };
            string[] y = value.Split(delChars);
            if( y.Length != 3)
                return;
            if( y[0] != "MID")
                return;

            int lenD = 0;
            try
            {
                lenD = Convert.ToInt32(y[1]);
            }
            catch
            {
                return;
            }
            value = y[2];

            char[] delChars2 = { ',' };
            y = value.Split(delChars2);
            if (lenD != y.Length)
                return;

            // TryParse accepts either a member name or a numeric value, and on failure it sets
            // Work to Test (0).
            Enum.TryParse<enMessageWork>(y[0], out this.Work);
        }

        public MessageEventArgs(enMessageWork work, object args)
        {
            this.Args = args;
            this.Work = work;
        }
    }
}
