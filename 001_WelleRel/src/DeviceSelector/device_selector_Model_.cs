/*
 * Declares the device selector model and the three application types it can launch. The model
 * holds an exit code, a base directory and the device details and type, and it checks which
 * applications are available before launching one.
 */
using Bratetor.SolriTro;

namespace DeviceSelector
{
    namespace Models
    {
        public enum ApplicationType
        {
            SelsaRex,
            TestTool,
            VirtualButtonsDesigner
        }

        public interface I_DeviceSelectorModel
        {
            int     ExitCode { get; set; }

            string  BaseDirectory   { get; }
            string  DeviceDetails   { get; set;  }
            string  DeviceType      { get; set; }

            bool Is_SelsaRex_Available();
            bool Is_TestTool_Available();
            bool Is_VirtualButtonDesigner_Available();

            /// <summary>
            /// _isPassthrough defaults to false, so callers may leave it out.
            /// </summary>
            void LaunchApplicationExecutable(ApplicationType _appType, bool _isPassthrough = false);
        }
    }
}
