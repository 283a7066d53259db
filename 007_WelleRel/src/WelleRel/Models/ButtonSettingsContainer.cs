using WelleRel;
using static WelleRel.Models.ColourConverter;

namespace WelleRel.Models
{
    /// <summary>
    /// A data structure containing Button Settings loaded from selected and functional/detected device.
    /// </summary>
    public class ButtonSettingsContainer
    {
        /// <summary>
        /// Contains the currently loaded Button Settings.
        /// </summary>
        public ButtonValues loadedValues;

        /// <summary>
        /// Contains the currently edited/selected Button Settings.
        /// </summary>
        public ButtonValues selectedValues;

        public ButtonSettingsContainer(ButtonValues _initialValues)
        {
            // Start by heaving both objects be the same
            loadedValues = _initialValues;
            selectedValues = loadedValues;
        }

        public bool HasSettingsChanged()
        {
            bool changed = false;
            if (loadedValues.Pressed_State != selectedValues.Pressed_State)
            {
                changed = true;
            }
            if (loadedValues.Pressed_Colour.GetHSV().hue != selectedValues.Pressed_Colour.GetHSV().hue)
            {
                changed = true;
            }
            if (loadedValues.Pressed_Colour.GetHSV().saturation != selectedValues.Pressed_Colour.GetHSV().saturation)
            {
                changed = true;
            }
            if (loadedValues.Pressed_Colour.GetHSV().value != selectedValues.Pressed_Colour.GetHSV().value)
            {
                changed = true;
            }
            if (loadedValues.Released_State != selectedValues.Released_State)
            {
                changed = true;
            }
            if (loadedValues.Released_Colour.GetHSV().hue != selectedValues.Released_Colour.GetHSV().hue)
            {
                changed = true;
            }
            if (loadedValues.Released_Colour.GetHSV().saturation != selectedValues.Released_Colour.GetHSV().saturation)
            {
                changed = true;
            }
            if (loadedValues.Released_Colour.GetHSV().value != selectedValues.Released_Colour.GetHSV().value)
            {
                changed = true;
            }
            if (loadedValues.Lerp_Speed != selectedValues.Lerp_Speed)
            {
                changed = true;
            }
            if (loadedValues.Rainbow_Speed != selectedValues.Rainbow_Speed)
            {
                changed = true;
            }
            if (loadedValues.Fade_Speed != selectedValues.Fade_Speed)
            {
                changed = true;
            }
            if (loadedValues.Rainbow_Direction != selectedValues.Rainbow_Direction)
            {
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// A compartmented data structure for the ZyXY808 functional/detected device and selected device button values.
        /// </summary>
        public struct ButtonValues
        {
            /// <summary>
            /// The button index - matching the enumeration containing an ID to the Button Tag in the UI.
            /// </summary>
            public int Button_ID;

            /// <summary>
            /// Static device type, obtained from the button resource's associated enumeration.
            /// </summary>
            public ushort Device_Type;

            /// <summary>
            /// Stores the detected device type value from the locked device (e.g. ZXY800, ZXY808...).
            /// </summary>
            public ushort Detected_Device;

            public ushort Pressed_State;        // Determines the button state upon being pressed
            public ColourConverter.ConvertableColour Pressed_Colour;     // The pressed LED colour for the button
            public ushort Released_State;       // Determines the button state upon being released
            public ColourConverter.ConvertableColour Released_Colour;    // The released LED colour for the button

            // Animation Speed settings, as described by the firmware
            public ushort Lerp_Speed;
            public ushort Rainbow_Speed;
            public ushort Fade_Speed;
            public ushort Rainbow_Direction;        // Determines rainbow direction

        }
    }
}
