// The other half of the partial ScaleDevice (missing from the first commit): the IScaleDevice members a POS scale has no
// use for, as in the same-shaped Zendalor ScaleDevice (002).
using System;

namespace Calbevan.Feature.Scale.TozinPos.Requires
{
    public partial class ScaleDevice
    {
        /// <summary>
        /// Both the getter and the setter throw NotSupportedException, so any read or write of this
        /// property fails where it is made, and no value is ever stored.
        /// </summary>
        public int PriceDivTo { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// Throws before the start value is looked at, so no search runs for any argument, null
        /// included.
        /// </summary>
        public void FindFirstBlankMemoryNumber(string startMemoryNumberFrom)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each password member here throws at once, so none of them reads or changes any password
        /// state.
        /// </summary>
        public void GetPassword()
        {
            throw new NotSupportedException();
        }

        public void GetUnReadFactorsFromScale()
        {
            throw new NotSupportedException();
        }

        public void SetPassword(string password)
        {
            throw new NotSupportedException();
        }

        public void DisablePassword()
        {
            throw new NotSupportedException();
        }

        public void EnablePassword()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws without using the memory number; every factor-reading member below does the same,
        /// including both GetFactor overloads.
        /// </summary>
        public void DeliveredFactor(string MemoryNumber)
        {
            throw new NotSupportedException();
        }

        public void GetFactor(string MemoryNumber)
        {
            throw new NotSupportedException();
        }

        public void GetLastFactor()
        {
            throw new NotSupportedException();
        }

        public void GetFactor(string memoryNumber, string date)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws like the rest, so a weight cannot be read through this member.
        /// </summary>
        public void GetScaleWeight()
        {
            throw new NotSupportedException();
        }
    }
}
