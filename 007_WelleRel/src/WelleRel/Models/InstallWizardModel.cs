/*
 * Keeps the state the install wizard shares between its steps. This covers where to find the
 * integration checklist PDF and the touch test program, the setup, integration test and raw data
 * forms and presenters, and the touch test process. Most members are plain properties over private
 * fields that other code fills in. The model reads them back to build messages, to tell whether
 * setup or tests are showing, and to close the open forms. Both file paths are built from the
 * current directory when the object is created, so a later directory change does not move them.
 */
using System.Linq;
using WelleRel.Views;
using Bratetor.SolriTro;
using WelleRel.Presenters;
using System.IO;
using System.Diagnostics;

namespace WelleRel.Models
{
    public class InstallWizardModel : I_InstallWizardModel
    {
        // IT Guide File
        private string[] ITGuideFileLocations = { @Path.Combine(System.IO.Directory.GetCurrentDirectory(),"..") + @"\Documents\Integration_Checklist.pdf", @Directory.GetCurrentDirectory() + @"\Documents\Integration_Checklist.pdf" };
        /// <summary>
        /// The getter tries the candidate paths in order, parent folder first. It returns the first
        /// one that exists on disk, or null when none exists or the list has been cleared.
        /// </summary>
        public string ITGuideFile
        {
            get { 
                // Check the first level up
                foreach (string filenameAndPath in ITGuideFileLocations ?? new string[0])
                {
                    if (File.Exists(filenameAndPath))
                    {
                        return filenameAndPath;
                    }
                }
                return null;
            }
            set {
                // Setting null empties the candidate list. After that the getter returns null
                // until a new path is set.
                if (value == null) {
                    ITGuideFileLocations = null;
                }
                else if (ITGuideFileLocations == null) {
                    // After a clear, a set value becomes the only candidate.
                    ITGuideFileLocations = new string[1];
                    ITGuideFileLocations[0] = value;
                }
                else {
                    // Otherwise the value is appended rather than replacing anything. With the two
                    // default paths, setting one gives three candidates, and the getter still
                    // returns a default path if that file exists.
                    string[] ITGuideFileLocationsNew = new string[ITGuideFileLocations.Length+1];
                    int index;
                    for (index = 0; index < ITGuideFileLocations.Length; index++) {
                        ITGuideFileLocationsNew[index] = ITGuideFileLocations[index];
                    }
                    // The copy loop ends with index equal to the old length, which is the new
                    // array's last slot.
                    ITGuideFileLocationsNew[index] = value;
                    ITGuideFileLocations = ITGuideFileLocationsNew;
                }
            }
        }

        // Touch test executable
        private string TouchTestExecutableLocation = @Directory.GetCurrentDirectory() + @"\Applications\ZyTouchTest.exe";
        /// <summary>
        /// The path is returned as stored. Nothing here checks that the file exists.
        /// </summary>
        public string TouchTestExecutable
        {
            get { 
                return TouchTestExecutableLocation;
            }
            set { 
                TouchTestExecutableLocation = value; 
            }
        }
        
        public RawDataView LargeRawDataForm { get { return myLargeRawDataForm; } set { myLargeRawDataForm = value; } } 
        RawDataView myLargeRawDataForm;

        public IntegrationTestsView IntegrationTests_View { get { return integrationTests_View; } set { integrationTests_View = value; } }
        IntegrationTestsView integrationTests_View;
        public  IntegrationTestsPresenter IntegrationTests_Presenter { get { return integrationTests_Presenter; } set { integrationTests_Presenter = value; } }
        IntegrationTestsPresenter integrationTests_Presenter;

        public BasicSetupView BasicSetupForm { get { return basicSetup_View; } set { basicSetup_View = value; } }
        BasicSetupView basicSetup_View;
        public BasicSetupPresenter BasicSetup_Presenter { get { return basicSetup_Presenter; } set { basicSetup_Presenter = value; } }
        BasicSetupPresenter basicSetup_Presenter;
        
        public Process TouchTestProcess { get { return touchTestProcess; } set { touchTestProcess = value; } }
        Process touchTestProcess;

        readonly string BasicSetup_InstructionsMessage = "This process will instruct you to touch a set of 5 targets at various locations on the sensor.\n\nAt any point the ‘ESC’ key will exit the process.\n\nThere are times in the process when no fingers should be in contact with the sensor, these instructions are indicated with RED text.\n\nWhen you are instructed to touch the sensor, initially place a single finger on the sensor in the centre of target 1 displayed on the screen. For the remaining 4 targets slide your finger along the displayed arrows on the screen towards the numbered target and hold on the target until instructed to release the touch from the screen.\n\n";
        readonly string BasicSetup_ZXY100Message    = "On exit, the touch sensitivity and sensor orientation should be correct.";
        readonly string BasicSetup_OtherZXYMessage  = "On exit, the touch sensitivity, palm rejection sensitivity and sensor orientation should be correct.";
        readonly string BasicSetup_WarningMessage   = "All current settings will be lost during this process.";

        /// <summary>
        /// Uses the enum member's name, so ZXY200 gives "configure the ZXY200 sensor and
        /// controller".
        /// </summary>
        public string GetWelcomeMessage(TouchController.TouchControllerType _controllerType)
        {
            return "Follow the steps below to configure the " + _controllerType.ToString() + " sensor and controller";
        }

        /// <summary>
        /// Builds the instructions, then a result sentence chosen by controller type, then the
        /// warning. ZXY100 gets the sentence about sensitivity and orientation. ZXY200, 300, 310
        /// and 400 get the one that adds palm rejection. Any other type gets no result sentence.
        /// The controller must be non-null, since its type is read directly.
        /// </summary>
        public string GetBasicSetupMessage(TouchController _touchController)
        {
            string myMessage = BasicSetup_InstructionsMessage;
            
            // NEW.. make decision based on the Touch Controller Options
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    myMessage += BasicSetup_ZXY100Message + "\n\n";
                    break;
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY310:
                case TouchController.TouchControllerType.ZXY400:
                    myMessage += BasicSetup_OtherZXYMessage + "\n\n";
                    break;
                default:
                    break;
            }

            // All controllers
            myMessage += BasicSetup_WarningMessage; 
            
            return myMessage;
        }

        /// <summary>
        /// True while either the integration tests view or the basic setup view exists and is
        /// visible. The raw data form is not considered.
        /// </summary>
        public bool isRunningSetupOrTests()
        {
            if ((integrationTests_View != null) && (integrationTests_View.Visible)) { return true; }
            if ((basicSetup_View != null) && (basicSetup_View.Visible)) { return true; }
            return false;
        }

        /// <summary>
        /// Closes each form that has been set but leaves the references in place. The calibration
        /// form is reached through GlobalParameters.controller, which must be set when this is
        /// called.
        /// </summary>
        public void CloseForms()
        {
            if (integrationTests_View != null) { integrationTests_View.Close(); }
            if (basicSetup_View != null) { basicSetup_View.Close(); }
            if (myLargeRawDataForm != null) { myLargeRawDataForm.Close(); }
            if (GlobalParameters.controller.Calibration.ControllerCalibrationForm != null)
            {
                GlobalParameters.controller.Calibration.ControllerCalibrationForm.Close();
            }
        }
    }
}
