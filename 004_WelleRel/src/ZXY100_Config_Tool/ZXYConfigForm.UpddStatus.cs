/*
 * Adds a private set of named status values to the settings window class, numbered upward from
 * zero.
 */
using System.Windows.Forms;
using Bratetor.Comms;
using Bratetor.Widgets;

namespace ZXY100_Config_Tool
{
    public partial class ZXYConfigForm : Form
    {
        private enum UPDD_STATUS
        {
            /// <summary>
            /// Pinned to 0, so the values below follow as 1 to 5 in declaration order.
            /// </summary>
            NO_UPDD = 0,
            UPDD_FOUND,
            UPDD_NEW_DETECTED,
            UPDD_OLD_DETECTED,
            UPDD_NEW_RUNNING,
            UPDD_NEW_NOT_RUNNING
        };
    }
}
