/*
 * Writes a fixed set of registry values. Each value is described by a RegisterFieldItem with its
 * hive, view, key path, value name and data. Run opens the hive and walks the key path one segment
 * at a time, creating any segment that is missing, and then sets the value. Each item prints its
 * JSON form and then "Done" or the error message. A failure on one item is logged and does not
 * stop the others.
 */
using System;
using Microsoft.Win32;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using Calbevan.Loger;


namespace Calbevan.Tray.Check.Register
{
    static class Register
    {
        /// <summary>
        /// Describes one registry value to write. ToString gives its JSON form, which is used as
        /// its label on the console.
        /// </summary>
        class RegisterFieldItem
        {
            public Microsoft.Win32.RegistryHive Root { get; set; }
            /// <summary>
            /// If left unset, as in Items, this is RegistryView.Default.
            /// </summary>
            public Microsoft.Win32.RegistryView View { get; set; }
            public string SubKey { get; set; }
            public string Key { get; set; }
            public object Value { get; set; }
            public override string ToString()
            {
                try
                {
                    // DataContractJsonSerializer writes the public properties. The UTF-8 bytes
                    // from the memory stream become the returned string.
                    DataContractJsonSerializer s = new DataContractJsonSerializer(this.GetType());
                    MemoryStream ms = new MemoryStream();
                    s.WriteObject(ms, this);
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
                catch (Exception e)
                {
                    string msg = "Can not serialise object " + this.GetType().Name + "!";
                    Log.Instance.WriteNew(new Exception(msg, e));
                    // The error text is returned in place of the JSON, so the console line for the
                    // item is still printed.
                    return msg;
                }
            }
        }
        /// <summary>
        /// The single entry adds a value under HKLM's Run key that points to Calbevan.Tray.exe in
        /// this program's base directory. Windows starts the programs listed there when a user logs
        /// on.
        /// </summary>
        private static readonly RegisterFieldItem[] Items = new RegisterFieldItem[]{
            new RegisterFieldItem{Root=RegistryHive.LocalMachine,SubKey=@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run" ,Key="CalbevanTray"    ,Value=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"Calbevan.Tray.exe")         },
        };
        private static string section = "Register";

        public static void Run()
        {
            Console.WriteLine("[Add registery keys]======================================================");
            foreach (RegisterFieldItem item in Items)
            {
                try
                {
                    Console.Write("\t" + item.ToString() + "\t");
                    RegistryKey key = RegistryKey.OpenBaseKey(item.Root, item.View);

                    // The path is split on backslashes.
                    // "SOFTWARE\Microsoft\Windows\CurrentVersion\Run" gives five segments, each
                    // opened under the one before it.
                    foreach (string sub in item.SubKey.Split(new char[] { '\\' }))
                    {
                        RegistryKey parent = key;
                        // Each key is opened writable because the last one receives SetValue and a
                        // missing child is created from its parent.
                        key = key.OpenSubKey(sub, true);
                        if (key == null)
                        {
                            // OpenSubKey returned null, so the segment is created under the parent
                            // that was kept before reassigning key.
                            key = parent.CreateSubKey(sub, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                    }
                    // A string value is stored as a registry string type, which replaces any
                    // existing value of the same name.
                    key.SetValue(item.Key, item.Value);

                    Console.WriteLine("Done");
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error");
                    Console.WriteLine("\t\t" + e.Message);
                    Log.Instance.WriteNew(e);
                }
            }
            Console.WriteLine("");
        }
    }
}
