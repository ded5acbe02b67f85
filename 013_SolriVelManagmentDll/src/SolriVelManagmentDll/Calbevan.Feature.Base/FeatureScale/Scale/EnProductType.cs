namespace Calbevan.Feature.Base
{
    public enum EnProductType
    {
        Weight,
        Number,
        Enums,
        // the names the TozinAClass scale (027) uses
        Weighable = Weight,
        NonWeighable = Number
    }
}
