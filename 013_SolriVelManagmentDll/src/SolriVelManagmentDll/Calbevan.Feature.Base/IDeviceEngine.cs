namespace Calbevan.Feature.Base
{
    /// <summary>
    /// Marks the class a feature assembly exposes as Calbevan.Feature.&lt;Feature&gt;.DeviceEngine;
    /// the router finds it by that name and calls its methods by name.
    /// </summary>
    public interface IDeviceEngine
    {
    }
}
