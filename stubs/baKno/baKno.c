/* Plain stand-in for the native licence library "baKno" (the app store's licence client) that
 * baKno.cs reaches through DllImport. There is no licence server here: it always refuses, so every
 * answer is code 6, "application is not authorized to run". */
#include <stdint.h>

#define NOT_AUTHORIZED 6

int ConnectToIntelADP(uint32_t l1, uint32_t l2, uint32_t l3, uint32_t l4, const char *bkid)
{
	(void)l1; (void)l2; (void)l3; (void)l4; (void)bkid;
	return NOT_AUTHORIZED;
}

int GetIntelADPStatus(void) { return NOT_AUTHORIZED; }

int BeginIntelEvent(void) { return NOT_AUTHORIZED; }

int EndIntelEvent(void) { return NOT_AUTHORIZED; }

void DisconnectFromIntel(void) {}
