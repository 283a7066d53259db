// Stand-in for Cyotek ColorPicker's HslColor (third-party, not served by NuGet here).
// Only the members SelsaRex calls: HslColor(h, s, l), H/S/L, and the Color conversions (real HSL <-> RGB).
using System;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
    public struct HslColor
    {
        public HslColor(double h, double s, double l)
        {
            H = h; S = s; L = l;
        }

        public double H { get; set; }   // hue, 0-360 degrees
        public double S { get; set; }   // saturation, 0-1
        public double L { get; set; }   // lightness, 0-1

        public Color ToRgbColor()
        {
            double c = (1 - Math.Abs(2 * L - 1)) * S;
            double hp = ((H % 360) + 360) % 360 / 60.0;
            double x = c * (1 - Math.Abs(hp % 2 - 1));
            double r = 0, g = 0, b = 0;
            if (hp < 1) { r = c; g = x; }
            else if (hp < 2) { r = x; g = c; }
            else if (hp < 3) { g = c; b = x; }
            else if (hp < 4) { g = x; b = c; }
            else if (hp < 5) { r = x; b = c; }
            else { r = c; b = x; }
            double m = L - c / 2;
            return Color.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private static int ToByte(double v) => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);

        public static implicit operator Color(HslColor hsl) => hsl.ToRgbColor();

        public static implicit operator HslColor(Color c) => new HslColor(c.GetHue(), c.GetSaturation(), c.GetBrightness());
    }
}
