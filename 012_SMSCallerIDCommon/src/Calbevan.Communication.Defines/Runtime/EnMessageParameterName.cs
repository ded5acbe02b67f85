/*
 * Lists two message parameter names, Feature and Arguments, with values 0 and 1.
 */
namespace Calbevan.Communication.Defines
{
    public enum EnMessageParameterName
    {
        Feature,
        Arguments
    }
}
