namespace WelleRel
{
    using System.Windows.Forms;
    using System.Drawing;
    using System;
    using Bratetor.SolriTro;

    /// <summary>
    /// Describes an object responsible for accessing the GUI parameters that control the number of Multi or Single touch features. 
    /// </summary>
    public class Touches : Threshold
    {
        private Label label;
        private Button increaseButton;
        private Button decreaseButton;

        /// <summary>
        /// Instantiates an object which is responsible for the Multi (or Single) Touch TrackBar user interface parameters.
        /// </summary>
        /// <param name="_trackbar"></param><This is a TrackBar GUI element that reflects how many Multi Touch touch points the Touch Controller is actually processing, and acts as a means to edit or increase or decrease this number.
        /// <param name="_label"></param><This is the Label GUI element which reflects in ASCII, the number of Multi Touch touch points the Touch Controller is actually processing.
        /// <param name="_increaseButton"></param><This is a Button GUI element that acts as a means to increase the number of touch points the Touch Controller is actually processing.
        /// <param name="_decreaseButton"></param><This is a Button GUI element that acts as a means to decrease the number of touch points the Touch Controller is actually processing.
        public Touches(TrackBar _trackbar, Label _label, Button _increaseButton, Button _decreaseButton) : base(_trackbar)
        {
            label = _label;
            increaseButton = _increaseButton;
            decreaseButton = _decreaseButton;
        }

        /// <summary>
        /// Updates the GUI elements of the object, via the TrackBar, Label, Increase Buttom and Decrease Button.
        /// </summary>
        /// <param name="_touchController"></param><A TouchController object, which is required in order to differentiate the GUI of the differing touch controllers.
        protected override void UpdateGraphics(TouchController _touchController)
        {
            if (trackBar.Enabled == true)
            {
                label.Text = "Number of Touches: " + trackBar.Value.ToString();
                label.ForeColor = Color.Green;
            }
            else
            {
                label.Text = "Number of Touches: 1";
                label.ForeColor = Color.Gray;
            }

            label.Refresh();
            UpdateGUI();
        }

        /// <summary>
        /// Updates the Touch Controller hardware with information present in the GUI elements of the Multi (or Single) Touch page.
        /// </summary>
        /// <param name="_touchController"></param><A TouchController object, which is required in order to differentiate the GUI of the differing touch controllers.
        protected override void UpdateController(TouchController _touchController)
        {
            if (trackBar.Enabled == true)
            {
                switch (_touchController.touchControllerType)
                {
                    default:
                        break;
                    case TouchController.TouchControllerType.ZXY100:
                        if (_touchController.GetConfigParam(0).Value != 0)
                        {
                            _touchController.SetConfigParam(0, (ushort)trackBar.Value);
                        }
                        break;

                    case TouchController.TouchControllerType.ZXY110:
                        _touchController.SetConfigParam(0, (ushort)trackBar.Value);
                        break;

                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        _touchController.SetConfigParam(8, (ushort)trackBar.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Enable the Multi (or Single) Touch GUI controls.
        /// </summary>
        public void EnableGUI()
        {
            trackBar.Enabled = true;
            increaseButton.Enabled = true;
            decreaseButton.Enabled = true;
        }

        /// <summary>
        /// Disable the Multi (or Single) Touch GUI controls.
        /// </summary>
        public void DisableGUI()
        {
            trackBar.Enabled = false;
            increaseButton.Enabled = false;
            decreaseButton.Enabled = false;
        }


        /// <summary>
        /// A worker function to update Multi Touch elements of the user interface, when loading a configuration file, or when settings need to be otherwise transferred/load into the user interface data items.
        /// </summary>
        public void UpdateGUI()
        {
            // buttons
            if (trackBar.Value == trackBar.Maximum)
            {
                increaseButton.Enabled = false;
            }
            else
            {
                increaseButton.Enabled = trackBar.Enabled;
            }

            if (trackBar.Value == trackBar.Minimum)
            {
                decreaseButton.Enabled = false;
            }
            else
            {
                decreaseButton.Enabled = trackBar.Enabled;
            }

            trackBar.Invalidate();
        }

        /// <summary>
        /// Used as an 'unable to detect hardware' or as a 'pre-setup-before-detection' configuration for the Multi (or Single) Touch tab.
        /// </summary>
        protected override void Default_GUI_Setup()
        {
            base.Default_GUI_Setup();
        }

        /// <summary>
        /// Used as the specific Multi (or Single) Touch user interface setup required when communicating with the ZXY100 Touch Controller. 
        /// </summary>
        protected override void ZXY100_GUI_Setup()
        {
            
            base.ZXY100_GUI_Setup();
        }

        /// <summary>
        /// Used as the specific Multi (or Single) Touch user interface setup required when communicating with the ZXY110 Touch Controller. 
        /// </summary>
        protected override void ZXY110_GUI_Setup()
        {
            
            base.ZXY110_GUI_Setup();
        }
        
        /// <summary>
        /// Used as the specific Multi (or Single) Touch user interface setup required when communicating with the ZXY150 Touch Controller. 
        /// </summary>
        protected override void ZXY150_GUI_Setup()
        {
            
            base.ZXY150_GUI_Setup();
        }

        /// <summary>
        /// Used as the specific Multi (or Single) Touch user interface setup required when communicating with the ZXY200 Touch Controller. 
        /// </summary>
        protected override void ZXY200_GUI_Setup()
        {
            
            base.ZXY200_GUI_Setup();
        }

        /// <summary>
        /// Used as the specific Multi (or Single) Touch user interface setup required when communicating with the ZXY300 Touch Controller. 
        /// </summary>
        protected override void ZXY300_GUI_Setup()
        {
            
            base.ZXY300_GUI_Setup();
        }

        /// <summary>
        /// Used as the specific Multi (or Single) Touch user interface setup required when communicating with the ZXY500 Touch Controller. 
        /// </summary>
        protected override void ZXY500_GUI_Setup()
        {
            
            base.ZXY500_GUI_Setup();
        }
        

    }
}
