using System;
using System.Runtime.InteropServices;

namespace BedBuddy.Utilities
{
    /// <summary>
    /// Dims the screen through its gamma ramp, and puts the saved ramp back
    /// </summary>
    public static class ColorChange
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern bool GetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);

        [DllImport("gdi32.dll")]
        private static extern bool SetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);

        [StructLayout(LayoutKind.Sequential)]
        private struct RAMP
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Red;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Green;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Blue;
        }

        private static RAMP? defaultRamp;

        /// <summary>
        /// Keeps the screen's gamma ramp as it is now, to go back to later
        /// </summary>
        public static void SaveDefaultBrightness()
        {
            RAMP ramp = new RAMP();
            IntPtr hDC = GetDC(IntPtr.Zero);
            if (GetDeviceGammaRamp(hDC, ref ramp))
            {
                defaultRamp = ramp;
            }
            ReleaseDC(IntPtr.Zero, hDC);
        }

        /// <summary>
        /// Writes the saved gamma ramp back; nothing to do when none was saved
        /// </summary>
        public static void SetToDefaultBrightness()
        {
            if (defaultRamp.HasValue)
            {
                SetRamp(defaultRamp.Value);
            }
        }

        /// <summary>
        /// Dims the screen to the given part (0 to 1) of the saved gamma ramp
        /// </summary>
        public static void SetBrightness(double brightness)
        {
            if (!defaultRamp.HasValue)
            {
                return;
            }
            RAMP ramp = new RAMP { Red = new ushort[256], Green = new ushort[256], Blue = new ushort[256] };
            for (int i = 0; i < 256; i++)
            {
                ramp.Red[i] = (ushort)(defaultRamp.Value.Red[i] * brightness);
                ramp.Green[i] = (ushort)(defaultRamp.Value.Green[i] * brightness);
                ramp.Blue[i] = (ushort)(defaultRamp.Value.Blue[i] * brightness);
            }
            SetRamp(ramp);
        }

        private static void SetRamp(RAMP ramp)
        {
            IntPtr hDC = GetDC(IntPtr.Zero);
            SetDeviceGammaRamp(hDC, ref ramp);
            ReleaseDC(IntPtr.Zero, hDC);
        }
    }
}
