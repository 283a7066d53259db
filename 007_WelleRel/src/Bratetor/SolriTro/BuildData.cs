/*
 * Holds the build version string as a public static field that any code can reassign at runtime.
 */
namespace Bratetor.SolriTro {

    public static class BuildData {
        public static string Version = "04.12.19";
    }
}
