/*
 * Chooses a calibration implementation once, in the constructor, and forwards the form's load,
 * key, paint, screen and timer events to it. ZXY500 controllers always get NewTouch_Calibration.
 * Other controllers get the old or new implementation according to
 * GlobalParameters.enableOldCalibration.
 */
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Views;
using Bratetor.SolriTro;

namespace WelleRel.Presenters
{
    public class ControllerCalibrationPresenter
    {
        private readonly I_ControllerCalibrationView view;
        private ControllerCalibrator ControllerCalibrator;

        public ControllerCalibrationPresenter(I_ControllerCalibrationView _view, TouchController _touchController,
                                              int _topMargin, int _bottomMargin, int _leftMargin, int _rightMargin)
        {
            view = _view;
            view.Presenter = this;
            // Every branch of the constructor assigns a calibrator. The null checks below only
            // matter if the field is cleared later.
            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                this.ControllerCalibrator = new NewTouch_Calibration(_view, _touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin);
            else
            {
                if (GlobalParameters.enableOldCalibration)
                    this.ControllerCalibrator = new OldTouch_Calibration(_view, _touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin);
                else
                    this.ControllerCalibrator = new NewTouch_Calibration(_view, _touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin);
            }

        }

        public void OnLoadForm() {
          if (ControllerCalibrator != null)
                ControllerCalibrator.OnLoadForm();
        }
        
        public void OnKeyDown(object sender, KeyEventArgs e) {
            if (ControllerCalibrator != null)
                ControllerCalibrator.OnKeyDown(sender, e);
        }
        
        public void DrawTarget(PaintEventArgs e) {
          if(this.ControllerCalibrator != null)
                this.ControllerCalibrator.DrawTarget(e);
        }

        public string SetScreen()
        {
            if (this.ControllerCalibrator != null)
                return this.ControllerCalibrator.SetScreen();
            // Returns null when there is no calibrator, so the caller must handle a null string.
            return null;
        }

        public void OnCollectDataTick()
        {
            if (ControllerCalibrator != null)
                ControllerCalibrator.OnCollectDataTick();
        }
        
        public void OnWatchdogTick()
        {
            if (ControllerCalibrator != null)
                ControllerCalibrator.OnWatchdogTick();
        }
    }
}
