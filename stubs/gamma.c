/* Stand-in for the screen's gamma ramp: user32 GetDC/ReleaseDC and gdi32 Get/SetDeviceGammaRamp.
   The ramp (3 x 256 unsigned shorts) is kept in the file named by GAMMA_RAMP; until it is first set,
   the ramp is the identity. */
#include <stdio.h>
#include <stdlib.h>

void *GetDC(void *hwnd) { return (void *)1; }

int ReleaseDC(void *hwnd, void *hdc) { return 1; }

int GetDeviceGammaRamp(void *hdc, unsigned short *ramp)
{
    FILE *f = fopen(getenv("GAMMA_RAMP"), "rb");
    if (f && fread(ramp, sizeof(unsigned short), 768, f) == 768) {
        fclose(f);
        return 1;
    }
    if (f)
        fclose(f);
    for (int i = 0; i < 768; i++)
        ramp[i] = (i % 256) * 257;
    return 1;
}

int SetDeviceGammaRamp(void *hdc, unsigned short *ramp)
{
    FILE *f = fopen(getenv("GAMMA_RAMP"), "wb");
    if (!f)
        return 0;
    fwrite(ramp, sizeof(unsigned short), 768, f);
    fclose(f);
    return 1;
}
