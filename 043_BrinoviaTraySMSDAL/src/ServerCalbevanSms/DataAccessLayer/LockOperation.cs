/*
 * Checks activation and feature bits through two cdecl functions exported by the native
 * AppCore.dll, and picks which bits to test from the database's application version.
 * ReadAndCheckLock returns normally only when activation succeeds and a qualifying bit is found.
 * Every other outcome is logged and surfaces as an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Data.SqlClient;

using Calbevan.Tray.Sms.Common;
using Calbevan.Loger;


namespace Calbevan.Tray.Sms.DAL
{
    public class LockOperation
    {
        static readonly string section = "LockOperation";
        [DllImport("AppCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ClientHaveFeature(byte index);

        [DllImport("AppCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ClientIsActive(Boolean showActivationUi,UInt32 appCode, UInt32 majorVersion, UInt32 minorVersion);

        public static void ReadAndCheckLock(string connectionString)
        {
            byte Unice2003ApiKey = 0;
            var activationState = 0;
            var dbVersion = "";
            try
            {
                // Passes false for showActivationUi. Any result other than 1 throws.
                activationState = ClientIsActive(false, 2, 0, 0);

                if (activationState != 1)
                {
                    throw new Exception("اطلاعات قفل شما صحیح نمی باشد");
                }

                dbVersion = DataAccess.GetApplicationInfo(connectionString);
                // The version text must parse as an integer; otherwise int.Parse throws, and the
                // general catch logs and rethrows the error. For example, "7500" tests feature 18,
                // where a value of 48 has bit 16 set and gives 1. "8000" tests bit 2 of feature 0
                // and gives 3 or 0.
                if (int.Parse(dbVersion) < 8000)//all versions before 8.00
                {
                    if ((ClientHaveFeature(18) & 16) != 0)
                        Unice2003ApiKey = 1;
                    else if ((ClientHaveFeature(18) & 32) != 0)
                        Unice2003ApiKey = 3;
                    else
                        Unice2003ApiKey = 0;

                }
                else
                {
                    var bitFlag = ClientHaveFeature(0);
                    if ((2 & bitFlag) != 0)
                        Unice2003ApiKey = 3;
                    else
                        Unice2003ApiKey = 0;
                }

                // Values 1 and 3 both pass; 0 throws.
                switch (Unice2003ApiKey)
                {
                    case 1:
                        break;
                    case 3:
                        break;
                    case 0:
                        throw new Exception("اطلاعات قفل شما صحیح نمی باشد");
                    default:
                        throw new Exception("اطلاعات قفل شما نامعتبر می باشد");
                }
            }
            catch (SqlException ex)
            {
                // A database error is logged and then replaced by an exception with a fixed
                // message, so callers no longer see the SqlException type.
                Log.Instance.WriteNew(ex);
                throw new Exception("خطا در اتصال به بانک اطلاعاتی");
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }

        }
}
}
