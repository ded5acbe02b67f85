/*
 * Gives each instance an ID made from the current ticks times 100 plus a random number from 100 to
 * 998, and treats two instances as equal only when their IDs match.
 */
using System;

namespace Calbevan.Tray.Service.WCF
{
    public class ClientPermissions : IEquatable<ClientPermissions>
    {
        long ID;

        public ClientPermissions()
        {
            Random random = new Random(DateTime.Now.Second);
            ID = DateTime.Now.Ticks * 100 + random.Next(100, 999);
        }

        public bool insert { get; set; }

        public bool Equals(ClientPermissions other)
        {
            if (other.ID == ID)
            {
                return true;
            }

            return false;
        }
    }
}
