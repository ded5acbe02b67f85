/*
 * Declares two named message kinds, GetScaleValue and SetGoods.
 */
namespace Calbevan.Feature.Router.Messages
{
    public enum EnMessages
    {
        GetScaleValue,
        SetGoods,
    }
}
