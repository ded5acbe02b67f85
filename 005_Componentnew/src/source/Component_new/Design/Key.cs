/*
 * Serializable pair of a Keys combination and a control name; FormBase compares shortcutkeys with
 * KeyData and finds the target control by button_name among nested children.
 */
using System;
using System.Windows.Forms;

namespace componentnew
{
     [Serializable]
    public struct ShortcutKey
    {
        Keys k1;
        string k;
        public Keys shortcutkeys
        {
            get
            {
                return k1;
            }
            set {
                k1 = value;
            }
        }
        public string button_name
        {
            get
            {
                return k;
            }
            set
            {
                k = value;
            }
        }
    }
}
