namespace Calbevan.Feature.Base
{
    /// <summary>
    /// A member appended after Packaged would get 2, the value of Enums, so any new member needs an
    /// explicit value.
    /// </summary>
    public enum EnProductType
    {
        Weight,
        Number,
        Enums,
        // the names the TozinAClass scale (027) uses
        Weighable = Weight,
        NonWeighable = Number,
        // the names the Dalbebex scale (024) uses
        Package = Number,
        Other = Enums,
        // the names the Calbevan scale (026) uses
        Weighted = Weight,
        Packaged = Number
    }
}
