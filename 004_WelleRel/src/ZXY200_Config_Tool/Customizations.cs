/*
 * A static field selects the active customization ID, starting as BRATETOR.
 */
namespace ZXY200_Config_Tool
{
    class Customizations
    {
        public static ID Customization = ID.BRATETOR;

        public enum ID
        {
            BRATETOR = 1,
            PRODUCTION_TEST = 8
        };
    }
}
