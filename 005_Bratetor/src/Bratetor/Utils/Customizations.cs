namespace Bratetor.Utils
{
    public class Customizations
    {

#pragma warning disable 1591 //diable warning about not documenting this enum
        public enum CustomizationOptions
        {
            BRATETOR = 1,            // standard version
            BRATETOR_INTERNAL = 2,
            BRATETOR_SPARE = 3,
            BRATETOR_TILING = 4,
            CALVILIO_40TOUCH = 5,
            T1_VISIONS = 6,
            NOISY = 7,
            SENSOR_PRODUCTION_TEST = 8,
            BRATETOR_ZXY300 = 9,
            TAB = 10,
            NOISE_MONITOR = 12,
            ILS = 13,
            EVRITRA = 14,
            ZENLALIX = 15,
            MELTAREX_AND_LANDAVEX = 16,
            ADJUSTED_THRESHOLD_INDICES = 17,
            SECURE_BOOTLOADER = 18,
            PELDANO = 19,
            CALDEVIA = 20,
            LANRETIA = 21,
            PLEXUS = 22,
            CALVAVIO = 23,
            MELTELIO_INTOUCH = 24,
            ELVEZA_HID_ETS = 25,
            RALSAREX_UPDD_MIGRATION = 26,
            BRATETOR_FORCE_SENSOR = 27,
            BRATETOR_SPLIT_TX = 28,
            BRATETOR_HYBRID_DIAGONAL = 29,
            BRATETOR_100_TOUCHES = 30,
            SOLBEVIA = 31,
            ZENDETOR = 32,
            MELNOTEC = 33,
            BRATETOR_REGION_WEIGHT_OUTPUT = 34,
            SEND_HID_MOUSE_PACKETS = 35,
            RALVIVEL = 36,
            J_C_ZALRATO = 37,
            CONTROLLER_PRODUCTION_TEST = 38,
            BRATETOR_TOOLBARS = 39,
            AR_BUTTON_DECK = 40,
            OBVOTEC = 41,
            UnlockV12Semi = 42,
            // Keep track of how many customizations we have...
            NUM_CUSTOMIZATIONS,
        }
#pragma warning restore 1591

        /// <summary>
        /// Current customization setup
        /// </summary>
        public static CustomizationOptions thisCustomization = CustomizationOptions.BRATETOR;
    }
}
