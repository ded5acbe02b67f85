/*
 * Lists caller-ID devices through a non-generic enumerator, a count, a read-only indexer and an
 * Add that returns an int.
 */
using System.Collections;
using System.Collections.Generic;
using Calbevan.Feature.Base.CallerID;

namespace Calbevan.Feature.Base.CallerID
{
    public interface ICallerIDDeviceCollection
    {
        IEnumerator GetEnumerator();
        int Count { get; }
        CallerIDDeviceBase this[int index] { get; }
        int Add(CallerIDDeviceBase device);
    }
}
