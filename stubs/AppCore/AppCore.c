/* Stand-in for the native licence library AppCore.dll (the hardware lock of the accounting product), which can't be had
   here. Built by Calbevan.Tray.Sms.DAL.csproj into bin/libAppCore.so and mapped by Calbevan.Tray.Sms.DAL.dll.config.
   Only the two functions 043's LockOperation calls. There is no lock on this machine: the client is never active and
   has no feature, so every licence check refuses. */
#include <stdint.h>

int ClientIsActive(int showActivationUi, uint32_t appCode, uint32_t majorVersion, uint32_t minorVersion)
{
    return 0;
}

unsigned char ClientHaveFeature(unsigned char index)
{
    return 0;
}
