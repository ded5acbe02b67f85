// Sms.Common.Utilities.ShowKeyboard (no first-commit file holds it): the on-screen keyboard that Sms.Controls' text boxes
// open while they have the focus (TextBoxBase.ShowKeyboardText): Windows' osk.exe.
using System;
using System.Diagnostics;
using Calbevan.Loger;

namespace Sms.Common.Utilities
{
    public static class ShowKeyboard
    {
        private const string KeyboardProcessName = "osk";

        public static void ShowKeyboards(bool show)
        {
            try
            {
                // The keyboard is started only when no process named osk is running, so repeated
                // focus changes never open a second copy; a false argument closes every running
                // one instead.
                if (show && Process.GetProcessesByName(KeyboardProcessName).Length == 0)
                    Process.Start(KeyboardProcessName + ".exe");
                else if (!show)
                    CloseKeyboards();
            }
            catch (Exception ex)
            {
                // Failures here, such as the executable not being found, are only logged, so the
                // calling text box never sees an exception.
                Log.Instance.WriteNew(LogMesssageType.Error, ex);
            }
        }

        public static void CloseKeyboards()
        {
            // Each Kill has its own try, so a process that has already exited or cannot be ended
            // does not stop the rest; an exception from GetProcessesByName itself escapes a direct
            // call and is logged only when it comes through ShowKeyboards.
            foreach (Process keyboard in Process.GetProcessesByName(KeyboardProcessName))
            {
                try
                {
                    keyboard.Kill();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, ex);
                }
            }
        }
    }
}
