/* Stand-in for the AsanPardakht PC-POS native library PcPos.dll (VX520 terminal over TCP); not to be had here.
   Built by Pos.csproj into bin/libPcPos.so and mapped by Pos.dll.config. Only Pos_Payment, the one function Pos (048)
   calls. There is no terminal: it answers a payment as the terminal would, through the callback, with the text
   "messageId,responseCode,amount,RRN,STAN,dateTime,merchantId,terminalId,cardNumber": response code 0 for a positive
   amount, 12 (invalid transaction) for any other. It returns 0 (PAY_SUCCESS): the payment was carried out. */
#include <stdio.h>

typedef void (*ProgressCallback)(const char *text, void *param);

static int lastStan;

int Pos_Payment(int messageId, int amount, const char *tashim, const char *invoiceNumber, const char *dateTime,
                const char *ipAddress, int portNo, int timeout, int *socketLastError, ProgressCallback callback, void *param)
{
    char text[256];
    *socketLastError = 0;
    if (amount > 0)
    {
        ++lastStan;
        snprintf(text, sizeof text, "%d,0,%d,%06d%06d,%06d,%s,000000610001234,61000123,603799******1234",
                 messageId, amount, messageId, lastStan, lastStan, dateTime);
    }
    else
        snprintf(text, sizeof text, "%d,12,%d,,,%s,000000610001234,61000123,", messageId, amount, dateTime);
    callback(text, param);
    return 0;
}
