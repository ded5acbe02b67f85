/*
 * Abstracts a window so dialog code can show it with or without modality, set its DataContext and
 * observe Closed.
 */
using System;
using System.Windows.Interop;

namespace Sms.Design.DialogService
{
    public interface IModalWindow
    {
        bool? DialogResult { get; set; }
        bool IsDialog { get; set; }
        event EventHandler Closed;
        void Show();
        bool? ShowDialog();
        object DataContext { get; set; }
        void Close();
    }
}
