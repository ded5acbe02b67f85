/*
 * Bundles a device, one of its lines, the line event and any extra arguments into a single object
 * that can be passed on as one message.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define.Interfaces;

namespace Calbevan.Feature.CallerID.Define
{
    [Serializable]
    public class CallerIDMessagePackage
    {

        public ICallerIDDevice Device;
        public IPhoneLine Line;
        public enLineEvent Event;
        public List<object> Args;
        public CallerIDMessagePackage(ICallerIDDevice device, IPhoneLine inLine, enLineEvent inEvent, List<object> inArg = null)
        {
            Device = device;
            Line = inLine;
            Event = inEvent;
            // Args is always a new list, empty when no arguments are given, so callers never
            // receive null.
            Args = new List<object>();
            if (inArg != null) Args.AddRange(inArg);
        }
    }
}
