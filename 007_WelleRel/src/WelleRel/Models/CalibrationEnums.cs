/*
 * Calibration flow enums: what happens to calibration on exit, and the ordered sequence of corner
 * targets.
 */
namespace WelleRel.Models
{
    public enum CalibrationExitAction
    {
        DONT_DO_ANYTHING,
        RESTORE_PREVIOUS_CALIBRATION,
        SAVE_NEW_CALIBRATION
    }

    /// <summary>
    /// Targets go in touch then release pairs per corner, starting after the null target;
    /// NUM_TARGETS evaluates to 9, the count of entries above it.
    /// </summary>
    public enum CalibrationTargetID
    {
        T0_NULL_TARGET,
        T1_TOUCH_TOP_LEFT,
        T2_RELEASE_TOP_LEFT,
        T3_TOUCH_TOP_RIGHT,
        T4_RELEASE_TOP_RIGHT,
        T5_TOUCH_BOTTOM_LEFT,
        T6_RELEASE_BOTTOM_LEFT,
        T7_TOUCH_BOTTOM_RIGHT,
        T8_RELEASE_BOTTOM_RIGHT,
        NUM_TARGETS
    }
}
