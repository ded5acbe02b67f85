/* Stand-in for the native licence-lock library BasicMethods_IXVILOR.dll of Payamak (it reads the hardware lock); not to be
   had here. Built by BasicMethods_IXVILOR.targets into libBasicMethods_IXVILOR.so, mapped by Sms.DAL.dll.config. Only the
   two functions Sms.DAL (BasicMethods, LockOperation) calls. A licence stand-in always refuses: there is no lock, so the
   answer holds no LockFeatures and LockOperation grants nothing. The string is UTF-16 (CharSet.Unicode), allocated with
   malloc, which Mono frees after copying it. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

static uint16_t *Answer(void)
{
    const char *text = "{\"Error\":\"No hardware lock is attached\"}";
    size_t length = strlen(text), i;
    uint16_t *answer = malloc((length + 1) * sizeof(uint16_t));
    for (i = 0; i <= length; i++)
        answer[i] = (uint16_t)text[i];
    return answer;
}

uint16_t *Connect_Lock(uint32_t appCode, uint32_t majorVersion, uint32_t minorVersion)
{
    return Answer();
}

uint16_t *Connect_Lock_Silent(uint32_t appCode, uint32_t majorVersion, uint32_t minorVersion)
{
    return Answer();
}
