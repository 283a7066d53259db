/*
 * Holds the process-wide customization choice. CommsUtils reads it to pick which touch controllers
 * to search for, and to decide whether an UNKNOWN serial number is shown.
 */
namespace Bratetor.SolriTro
{
    public class Customizations
    {
        /// <summary>
        /// Starts as BRATETOR, which takes the default branch in CommsUtils, so only the three
        /// ZXY500 entries are searched. A change only takes effect if made before the first
        /// listing, or if clearList is called after it.
        /// </summary>
        public static CustomizationOptions thisCustomization = CustomizationOptions.BRATETOR;

        /// <summary>
        /// Members have explicit values with gaps, so not every number from 1 up to
        /// NUM_CUSTOMIZATIONS names a member, and code should go by the labels rather than by
        /// counting.
        /// </summary>
        public enum CustomizationOptions
        {
            BRATETOR = 1,
            BRATETOR_INTERNAL = 2,
            BRATETOR_SPARE = 3,
            BRATETOR_TILING = 4,
            CALVILIO_40TOUCH = 5,
            GALDENIX = 6,
            NOISY = 7,
            PRODUCTION_TEST = 8,
            BRATETOR_ZXY300 = 9,
            TAB = 10,
            TIMESTAMPED_NOISE_MODE = 12,
            ILS = 13,
            EVRITRA = 14,
            ZENLALIX = 15,
            MELTAREX_AND_LANDAVEX = 16,
            ADJUSTED_THRESHOLD_INDICES = 17,
            SECURE_BOOTLOADER = 18,
            PELDANO_ARC = 19,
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
            EDGE_X_ZXY200 = 40,
            OBVOTEC = 41,
            S3_USB_REMOTE_WAKEUP = 42,
            BRATETOR_DEMOS_GEN2 = 43,
            TORNENO = 44,
            BRADATEC_86INCH_6x_ZXY150 = 45,
            BRADATEC_27INCH_ZXY110_USB = 46,
		    BRATETOR_ITO = 48,  //used for our case to identify ITO module
            
            KTL_ZALTERIA = 72,

            // Designate the number of customizations.
            NUM_CUSTOMIZATIONS = 73,
            // The following must always be the last label listed in this enum. 
            CUSTOMIZATIONS_99 = 99
        }//end of public enum CustomizationOptions
    }
}
