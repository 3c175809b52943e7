/* Stand-in for Windows' wintrust.dll under Mono: WinVerifyTrust hands the check to osslsigncode. */
#include <stdlib.h>

typedef struct { unsigned int cbStruct; char *pcwszFilePath; } WINTRUST_FILE_INFO;
typedef struct { unsigned int cbStruct; void *pPolicyCallbackData, *pSIPClientData; unsigned int dwUIChoice, fdwRevocationChecks, dwUnionChoice; WINTRUST_FILE_INFO *pFile; } WINTRUST_DATA;

unsigned int WinVerifyTrust(void *hwnd, void *pgActionID, WINTRUST_DATA *pWVTData)
{
    setenv("FILE", pWVTData->pFile->pcwszFilePath, 1);
    return system("osslsigncode verify ${SSL_CERT_FILE:+-CAfile \"$SSL_CERT_FILE\"} -in \"$FILE\" >/dev/null 2>&1") ? 0x800B0100 : 0;
}
