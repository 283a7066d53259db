namespace Bratetor.SolriTro
{

    public class Customizations
    {
        public static CustomizationOptions thisCustomization = CustomizationOptions.BRATETOR;

        public enum CustomizationOptions
        {
            BRATETOR = 1,
            BRATETOR_INTERNAL,
            BRATETOR_SPARE,
            BRATETOR_TILING,
            IGT_40TOUCH,
            T1_VISIONS,
            NOISY,
            PRODUCTION_TEST,
            BRATETOR_ZXY300,
            TAB,
            TIMESTAMPED_NOISE_MODE = 12,
            ILS,
            EVRITRA,
            ZENLALIX,
            MELTAREX_AND_LANDAVEX,
            ADJUSTED_THRESHOLD_INDICES,
            SECURE_BOOTLOADER,
            PELDANO_ARC,
            CALDEVIA,
            LANRETIA,
            PLEXUS,
            CALVAVIO,
            MELTELIO_INTOUCH,
            ELVEZA_HID_ETS,
            RALSAREX_UPDD_MIGRATION,
            BRATETOR_FORCE_SENSOR,
            BRATETOR_SPLIT_TX,
            BRATETOR_HYBRID_DIAGONAL,
            BRATETOR_100_TOUCHES,
            SOLBEVIA,
            IVT,
            MELNOTEC,
            BRATETOR_REGION_WEIGHT_OUTPUT,              // When in this mode, block math is performed in 
                                                        // firmware because the results are too big for an int8.
            SEND_HID_MOUSE_PACKETS,
            RALVIVEL,
            J_C_ZALRATO,
            CONTROLLER_PRODUCTION_TEST,
            BRATETOR_TOOLBARS,
            EDGE_X_ZXY200,
            ORGA,
            S3_USB_REMOTE_WAKEUP,
            BRATETOR_DEMOS_GEN2,
            SMART_EX,
            BRADATEC_86INCH_6x_ZXY150, //Don't want to make massive differences by replacing "ZXY150" with 29, so leave as is.
            BRADATEC_27INCH_ZXY110_USB,//Test of the odd HID input reports.
            BRATETOR_ITO = 48,

            KTL_ZALTERIA = 72,
            NUM_CUSTOMIZATIONS = 73,
            CUSTOMIZATIONS_99 = 99
        }

    }
}
