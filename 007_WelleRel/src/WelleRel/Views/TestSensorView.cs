/*
 * Gives the sensor-test page its constructor and its click handling. The constructor builds the
 * controls from the designer layout. A click on the test button is passed on to the presenter, so
 * the page holds no test logic of its own.
 */
using System;
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Common;
using WelleRel.Presenters;
using WelleRel.Constants;


namespace WelleRel.Views
{

    public partial class TestSensorView : UserControl, I_TestSensorView
    {


        #region - Class constructors

        /// <summary>
        /// Create new instance of the class object.
        /// </summary>
        public TestSensorView()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #endregion - Class constructors

        #region - Event Handlers #######################################################################################

        /// <summary>
        /// Handles the user request to test the sensor.
        /// </summary>
        /// <param name="sender">The object requesting the action.</param>
        /// <param name="e">Additional event parameters.</param>
        /// <returns>no return value</returns>
        private void button_TestSensor_Click(object sender, EventArgs e)
        {
            // Presenter is used without a null check, so it must be set before the button can be
            // clicked; false is passed as a fixed value, and its effect is decided by the
            // presenter.
            Presenter.OnTestSensor(false);

        }


        #endregion - Event Handlers ####################################################################################
    }

}
