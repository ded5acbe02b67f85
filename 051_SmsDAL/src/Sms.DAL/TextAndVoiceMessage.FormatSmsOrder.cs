/*
 * Declares, inside the partial TextAndVoiceMessage class, an enum naming seven fields in a fixed
 * order.
 */
using Sms.Common;
using System.Data.Entity.SqlServer;
using Calbevan.Loger;
using System.Windows.Forms;
using System.Windows;
using System.ComponentModel.DataAnnotations;

namespace Sms.DAL
{
    public partial class TextAndVoiceMessage
    {
        /// <summary>
        /// Members get default values 0 through 6 in declaration order, so inserting or reordering
        /// one changes every later value.
        /// </summary>
        public enum EnumFormatSmsOrder
        {
            MobileNo,
            Username,
            Password,
            Orderkey,
            Goodcode,
            Quantity,
            Comment
        }
    }
}
