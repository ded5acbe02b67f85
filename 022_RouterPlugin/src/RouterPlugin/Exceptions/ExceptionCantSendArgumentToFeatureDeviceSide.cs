/*
 * Exception that hands its message and inner exception to the base class and also keeps its own
 * copies of both.
 */
using System;

namespace Calbevan.Feature.Router.TraySide
{
    class ExceptionCantSendArgumentToFeatureDeviceSide:Exception
    {
        private string v;
        private Exception ex;

        public ExceptionCantSendArgumentToFeatureDeviceSide(string v, Exception ex)
            : base(v, ex)
        {
            this.v = v;
            this.ex = ex;
        }
    }
}
