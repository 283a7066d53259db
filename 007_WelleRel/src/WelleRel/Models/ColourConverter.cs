/*
 * Keeps one colour in both HSV and HSL form, so either form can be read without converting on
 * demand. A caller sets one form through SetHSV or SetHSL, which converts it and stores the other,
 * and reads it back with GetHSV or GetHSL; GetHSL wraps the stored values in a Cyotek HslColor.
 * Hue passes through every conversion unchanged, and the formulas treat saturation, value and
 * lightness as fractions from 0 to 1.
 */
using Cyotek.Windows.Forms;
using System;

namespace WelleRel.Models
{
    public class ColourConverter
    {
        public ColourConverter()
        {
        }

        /// <summary>
        /// Because this is a struct, assigning it copies both forms, so a Set call changes only the
        /// copy it is made on.
        /// </summary>
        public struct ConvertableColour
        {

            // Sets the HSV value and converts to HSL
            public void SetHSV(float _h, float _s, float _v)
            {
                hsvColour.hue = _h;
                hsvColour.saturation = _s;
                hsvColour.value = _v;
                hslColour = HSVToHSL(hsvColour);
            }

            // Sets the HSL value and converts to HSV
            public void SetHSL(float _h, float _s, float _l)
            {
                hslColour.hue = _h;
                hslColour.saturation = _s;
                hslColour.lightness = _l;
                hsvColour = HSLToHSV(hslColour);
            }

            // Converts HSV to HSL
            public HSL_Value HSVToHSL(HSV_Value _hsvColour)
            {
                HSL_Value _hslColour;

                _hslColour.hue = _hsvColour.hue;
                // Example: s=1 and v=1 give l = 1*(1-0.5) = 0.5, and then saturation =
                // (1-0.5)/min(0.5, 0.5) = 1.
                _hslColour.lightness = _hsvColour.value * (1 - (_hsvColour.saturation / 2));

                // At exactly 0 or 1 the divisor min(l, 1-l) is zero, so saturation is set to 0
                // instead of being computed.
                if (_hslColour.lightness == 0 || _hslColour.lightness == 1)
                {
                    _hslColour.saturation = 0;
                }
                else
                {
                    _hslColour.saturation = (_hsvColour.value - _hslColour.lightness) / Math.Min(_hslColour.lightness, 1 - _hslColour.lightness);
                }

                return _hslColour;
            }

            // Converts HSL to HSV
            public HSV_Value HSLToHSV(HSL_Value _hslColour)
            {
                HSV_Value _hsvColour;

                _hsvColour.hue = _hslColour.hue;
                // The example reversed: l=0.5 and s=1 give v = 0.5+1*0.5 = 1, and then saturation
                // = 2*(1-0.5/1) = 1.
                _hsvColour.value = _hslColour.lightness + _hslColour.saturation * Math.Min(_hslColour.lightness, 1 - _hslColour.lightness);

                // This guard keeps the division below from dividing by a zero value.
                if (_hsvColour.value == 0)
                {
                    _hsvColour.saturation = 0;
                }
                else
                {
                    _hsvColour.saturation = 2 * (1 - _hslColour.lightness / _hsvColour.value);
                }

                return _hsvColour;
            }

            public HSV_Value GetHSV()
            {
                return hsvColour;
            }

            public HslColor GetHSL()
            {
                return new HslColor(hslColour.hue, hslColour.saturation, hslColour.lightness);
            }

            public HSV_Value hsvColour;
            public HSL_Value hslColour;
        }

        public struct HSV_Value
        {
            public float hue;
            public float saturation;
            public float value;
        }

        public struct HSL_Value
        {
            public float hue;
            public float saturation;
            public float lightness;
        }
    }
}
