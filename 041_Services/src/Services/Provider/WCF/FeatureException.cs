/*
 * Public exception with only a message constructor and no Serializable attribute.
 */
using System;

namespace Calbevan.Tray.Service.WCF
{
    public class FeatureException : Exception
    {
        public FeatureException(string message) : base(message)
        {
        }
    }
}
