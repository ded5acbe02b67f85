/*
 * Resolves the machine-wide path of the general-data LiteDB file under the common application data
 * folder and prepares that file's folder on first use. A lazily created singleton computes the
 * path once in its constructor. When no directory exists at that path, the constructor creates the
 * parent folder if needed and grants Authenticated Users modify rights on it, and on the file too
 * if it already exists.
 */
namespace Calbevan.Common
{
    using System;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;

    using Calbevan.Loger;

    public class CalbevanPaths
    {
        private static CalbevanPaths localInstance;

        public static CalbevanPaths Instance
        {
            get
            {
                if (localInstance == null)
                {
                    localInstance = new CalbevanPaths();
                }

                return localInstance;
            }
        }





        private string section = "CalbevanPaths";

        protected CalbevanPaths()
        {
            var dataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            this.DbGeneralData = Path.Combine(dataPath, "CALBEVAN", "GeneralData.db");
            if (!Directory.Exists(this.DbGeneralData))
            {
                this.CreateAndSetPermissions(this.DbGeneralData);
            }
        }

        protected void CreateAndSetPermissions(string path)
        {
            try
            {
                var file = new FileInfo(path);
                // Gives Authenticated Users Modify rights, inherited by subfolders and files but,
                // through NoPropagateInherit, only one level below the folder it is set on.
                var rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
                if (!file.Directory.Exists)
                {
                    file.Directory.Create();
                }

                var dSecurity = file.Directory.GetAccessControl();
                dSecurity.AddAccessRule(rule);
                file.Directory.SetAccessControl(dSecurity);

                // A file that does not exist yet needs no rule of its own, since it picks up the
                // folder's inheritable rule once created.
                if (!file.Exists)
                {
                    return;
                }

                var security = file.GetAccessControl();
                security.AddAccessRule(rule);
                file.SetAccessControl(security);
            }
            catch (Exception err)
            {
                // Failures are logged and swallowed, so building the singleton never throws from
                // here.
                Log.Instance.WriteNew(err);
            }
        }

        public string DbGeneralData { get; private set; }
    }
}
