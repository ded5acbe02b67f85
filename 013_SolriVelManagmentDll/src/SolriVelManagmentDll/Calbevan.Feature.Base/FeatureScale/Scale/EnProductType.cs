namespace Calbevan.Feature.Base
{
    public enum EnProductType
    {
        Weight,
        Number,
        Enums
    }
}
