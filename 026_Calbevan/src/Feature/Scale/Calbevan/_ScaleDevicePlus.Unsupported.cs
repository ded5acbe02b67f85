// The other half of the partial class ScaleDevicePlus, which the first commit lacks: the IScaleDevice members that neither
// protocol of the Calbevan scale serves through the SolriVel driver (sales arrive and are acknowledged by themselves, see
// NewSolriVel.AppendKala); they refuse, as the Adapter's SetZero and SetCalibration do.
namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    using System;

    public partial class ScaleDevicePlus
    {
        /// <summary>
        /// Each member throws NotSupportedException, so a caller of IScaleDevice must not reach
        /// these on this device. That includes SetZero, SetTare and SetCalibration.
        /// </summary>
        public void DeliveredFactor(string MemoryNumber) => throw new NotSupportedException();

        public void DisablePassword() => throw new NotSupportedException();

        public void EnablePassword() => throw new NotSupportedException();

        public void FindFirstBlankMemoryNumber(string startMemoryNumberFrom) => throw new NotSupportedException();

        public void GetDateTime() => throw new NotSupportedException();

        public void GetPassword() => throw new NotSupportedException();

        public void GetUnReadFactorsFromScale() => throw new NotSupportedException();

        public void SetPassword(string password) => throw new NotSupportedException();

        public void SetZero() => throw new NotSupportedException();

        public void SetTare() => throw new NotSupportedException();

        public void SetCalibration() => throw new NotSupportedException();
    }
}
