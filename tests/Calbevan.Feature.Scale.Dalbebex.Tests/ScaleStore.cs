using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Calbevan.Tests;

namespace Calbevan.Feature.Scale.Dalbebex.Tests
{
    /// <summary>
    /// One simulated Dibal scale: the folder bin/Dibalscop/&lt;ip&gt;/ where the Dibalscop.dll stand-in keeps what the scale
    /// holds. The tests read its Items and Registers, and make a sale on it by leaving ticket registers in Read/.
    /// </summary>
    public sealed class ScaleStore
    {
        public static readonly string Root = Path.Combine(FeatureHostProcess.BinFolder, "Dibalscop");
        public readonly string Folder;

        public ScaleStore(string ip)
        {
            Folder = Path.Combine(Root, ip);
        }

        /// <summary> The items the scale holds, by item code: [code, PLU, price, type, barcode, name, name2] </summary>
        public Dictionary<string, string[]> Items
        {
            get
            {
                var path = Path.Combine(Folder, "Items");
                // Each line holds tab-separated fields keyed by its first field, the item code.
                // With no file, the scale holds no items.
                return File.Exists(path)
                    ? File.ReadAllLines(path, Encoding.UTF8).Select(l => l.Split('\t')).ToDictionary(f => f[0])
                    : new Dictionary<string, string[]>();
            }
        }

        public string[] Registers
        {
            get
            {
                var path = Path.Combine(Folder, "Registers");
                return File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8) : new string[0];
            }
        }

        private int sold;

        /// <summary> A sale on the scale: its ticket lines, which the scale hands to the PC's ReadRegister in this order </summary>
        public void Sell(params string[] ticketRegisters)
        {
            var read = Path.Combine(Folder, "Read");
            Directory.CreateDirectory(read);
            foreach (var register in ticketRegisters)
            {
                // The ticket is written under a temporary name and then moved, so a reader of Read
                // never sees a half-written ticket.
                var temp = Path.Combine(Folder, "ticket.tmp");
                File.WriteAllText(temp, register, Encoding.ASCII);
                // The names 000001, 000002 and so on follow the order of the sale, and keep
                // counting across calls on this store.
                File.Move(temp, Path.Combine(read, (++sold).ToString("D6")));
            }
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 60)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; Thread.Sleep(200))
                if (condition())
                    return true;
            // One last check after the deadline covers a condition that became true during the
            // final sleep.
            return condition();
        }

        /// <summary>
        /// A ticket register as the scale sends it (130 characters, read by ScaleDevice.RegisterParser): the ticket
        /// number, its total, up to two sold lines (code, weight in grams or count, price, unit price, 0 = weighed),
        /// then the time and date as HHmmddMMyy.
        /// </summary>
        public static string Ticket(int number, int total, DateTime time, int[] line1, int[] line2 = null)
        {
            // Every field starts as zeros. Put overwrites one field in place, left-padded to its
            // width. A value longer than its width would shift every later field.
            var r = new StringBuilder(new string('0', 130));
            void Put(int at, int width, long value) { r.Remove(at, width).Insert(at, value.ToString().PadLeft(width, '0')); }
            r.Remove(0, 7).Insert(0, "01HV000");
            Put(7, 6, number);
            Put(23, 9, total);
            Put(44, 6, line1[0]); Put(50, 6, line1[1]); Put(57, 9, line1[2]); Put(66, 7, line1[3]); Put(73, 1, line1[4]);
            if (line2 != null)
            {
                Put(82, 6, line2[0]); Put(88, 6, line2[1]); Put(95, 9, line2[2]); Put(104, 7, line2[3]); Put(111, 1, line2[4]);
            }
            // 10:30 on 17 May 2024 becomes "1030170524".
            r.Remove(120, 10).Insert(120, time.ToString("HHmmddMMyy"));
            return r.ToString();
        }
    }
}
