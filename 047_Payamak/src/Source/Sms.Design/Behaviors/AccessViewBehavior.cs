/*
 * Enums that choose how an access rule affects a view and whether several rules combine with And
 * or Or.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Sms.Design.Behaviors
{
    public enum AccessViewMode
    {
        Visibility = 1,
        IsEnabled = 2,
        Message = 3,
        Parametric = 4,
        OrClause = 5
    }

    public enum OperationMode
    {

        And = 0,
        Or = 1
    }
}
