// Stand-in for the interop of the COM object SMS_BAN.MS_SMS_BAN (CLSID CB0FF2F0-959C-463C-A243-EC4049A75FEC), the driver of
// the SMS_BAN GSM box, which can't be had. Only its interface, with the members 051 (SMSBan, NorleRiaMessage) calls: no
// COM class of that CLSID is registered here, so SMSBan's Activator.CreateInstance fails as on a PC without the box's
// driver, and ModemCalbevan logs it (the box is used only on port "com4").
namespace SMS_BAN
{
    public interface MS_SMS_BAN
    {
        void Active_New_SMS_Event(bool active);
        int Get_SMS_NO();
        bool SMS_Delete(int index, int mode);
        bool Recieved_New_SMS(ref int index, ref int count);
        void R_SMS4(bool read, int index, ref string smsc, ref string smsType, ref string phone, ref string timeStamp, ref string discharge,
            ref string text, ref string pid, ref string dcs, ref string vp, ref string st, ref string referenceNumber, ref string allParts, ref string partNumber);
        void GSM_Set_Baud(int baudRate);
        int SMS_Device_Count();
        string GSM_Signal();
        string R_SIM_PIN();
        void Insert_PIN(string pin);
        string R_IMEI();
        string GSM_CIMI();
        string R_SMS_Center();
        void Change_SMS_Center(string center);
        string Selected_Network();
        void SMS_Char_Mode(short mode);
        void Get_Battery(ref string charging, ref string level);
        bool GSM_Test_Connect();
        string S_SMS3(string number, string text, bool deliveryReport, int timeout, int retry, int validity, int flags, string reserved);
        void Res_AT_Delay(int milliseconds);
        string GSM_Send_AT(string command, ref int type);
        string GSM_Product_SN();
        string R_GSM_Date_Time();
        int R_GSM_POW();
        string R_GSM_Ver();
        string GSM_CCDID();
        int GSM_Get_Device_NO();
        string R_Product_Name();
        string R_Service_Center();
        string R_SIM_ID();
        string R_SMS_Ref();
        bool GSM_Ready();
        bool S_Ready_Modem();
    }

    /// <summary>The character modes of SMS_Char_Mode; no member is used.</summary>
    public enum MSEncoding { }
}
