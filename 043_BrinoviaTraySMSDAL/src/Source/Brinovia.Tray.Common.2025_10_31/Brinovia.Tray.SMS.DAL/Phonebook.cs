/*
 * Holds one phonebook contact: names, two phones, fax, mobile, company, two addresses, email,
 * comment, Identifier and Respect.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class Phonebook
    {
        public string fname { get; set; }
        public string lname { get; set; }
        public string tel1 { get; set; }
        public string tel2 { get; set; }
        public string fax { get; set; }
        public string mobile { get; set; }
        public string company { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string email { get; set; }
        public string comment { get; set; }
        /// <summary>
        /// ID is a required int, while code is nullable and may be absent.
        /// </summary>
        public int ID  { get; set; }
        public int? code { get; set; }
        public string Identifier { get; set; }
        public string Respect { get; set; }
    }
}
