/*
 * Holds a user record as plain settable properties, and on construction runs the InitReminderLists
 * partial hook so another part of the class can set up extra state.
 */
namespace Sms.DAL
{
    public partial class User
    {
        public User()
        {
            // This runs on every construction; if no part of the class gives the partial method a
            // body, C# drops the call and it does nothing.
            InitReminderLists(this);
        }

        partial void InitReminderLists(User user);

        #region Properties

        public string Name { get; set; }
        public int Code { get; set; }
        public byte Semat { get; set; }
        public string Pass { get; set; }
        public string Pic { get; set; }
        public byte Status { get; set; }
        public int Id { get; set; }
        public byte ManageType { get; set; }
        public byte[] Picture { get; set; }
        public byte? AdminType { get; set; }
        public int? Srl_OpratorGroup { get; set; }
        public bool Is_Active { get; set; }
        public string TelLine { get; set; }
        public int OrderInList { get; set; }
        public string Mobile { get; set; }

        #endregion
    }
}
