/*
 * Holds a flat, serializable snapshot of a TDLib user's scalar and string fields. The constructor
 * that takes a User fills it through ApplyUser. ApplyUser can be rerun on the same instance to
 * overwrite each copied property with a newer User.
 */
using System;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    [Serializable]
    public class TLUser
    {
        public TLUser()
        {
        }

        public TLUser(int id, string firstName, string lastName, string username, string phoneNumber, UserStatus status, ProfilePhoto profilePhoto, LinkState outgoingLink, LinkState incomingLink, bool isVerified, string restrictionReason, bool haveAccess, UserType type, string languageCode)
        {
        }

        public TLUser(User user)
        {
            ApplyUser(user);
        }

        public string LastName { get; set; }

        public string Username { get; set; }

        public string PhoneNumber { get; set; }

        public bool IsVerified { get; set; }

        public string RestrictionReason { get; set; }

        public bool HaveAccess { get; set; }

        public string LanguageCode { get; set; }

        public string FirstName { get; set; }

        public long Id { get; set; }

        /// <summary>
        /// Tab-led line of id and names. For Id 7, FirstName "Ann" and LastName "", the result is
        /// "\t7\tAnn\t".
        /// </summary>
        public sealed override string ToString() => $"{'\t'}{Id}{'\t'}{FirstName}{'\t'}{LastName}";

        /// <summary>
        /// Status, profile photo, link states and user type are not copied. A null argument throws
        /// NullReferenceException before any property changes.
        /// </summary>
        internal void ApplyUser(User e)
        {
            FirstName = e.FirstName;
            LastName = e.LastName;
            Username = e.Username;
            PhoneNumber = e.PhoneNumber;
            IsVerified = e.IsVerified;
            RestrictionReason = e.RestrictionReason;
            HaveAccess = e.HaveAccess;
            LanguageCode = e.LanguageCode;
            Id = e.Id;
        }
    }
}
