/*
 * Polls the touch controller held by GlobalParameters.controller for signal strength, pressure
 * signal and channel frequency, and hands each result to the matching presenter in MVPContainer.
 * Each method returns early when no controller is present, then picks a status source by
 * controller type. A type with no matching case leaves the level at 0, so the two level presenters
 * still receive a value, while the frequency reader updates nothing at all.
 */
namespace WelleRel
{
    using Bratetor.SolriTro;
    using System;
    using System.Data;
    using MVP;
    
    public class SignalManagement
    {
        /// <summary>
        /// ZXY100 takes the zxy100_frameMax field instead of making a status request, and ZXY150 to
        /// ZXY500 use Status Id 0. ZXY110, ZXYBC1 and any other type report 0, as does a missing
        /// answer.
        /// </summary>
        public void ReadCurrentSignalLevel()
        {
            if (GlobalParameters.controller.GetTouchController() == null)
            {
                return;
            }

            // retrieve the SignalStrength status value (SigStr) and display it in the associated windows controls
            TouchController.StatusValue _statusValue;

            int signalStrengthInt = 0;

            switch (GlobalParameters.controller.GetTouchController().touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    signalStrengthInt = GlobalParameters.controller.GetTouchController().zxy100.zxy100_frameMax;
                    break;

                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(0);
                    if (_statusValue != null)
                        signalStrengthInt = _statusValue.Value;
                    break;
            }

                MVPContainer.Sensitivity_Presenter.OnUpdateSignalLevel(signalStrengthInt);
        }

        public void ReadPressureSignalLevel()
        {
            if (GlobalParameters.controller.GetTouchController() == null)
            {
                return;
            }

            // retrieve the PressureSignal status value (SigStr) and display it in the associated windows controls
            TouchController.StatusValue _statusValue = null;

            int signalStrengthInt = 0;

            switch (GlobalParameters.controller.GetTouchController().touchControllerType)
            {
                // ZXY100 and ZXY110 each read one fixed Status Id; a null answer leaves the level
                // at 0.
                case TouchController.TouchControllerType.ZXY100:
                    _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(34);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(45);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    TouchController.StatusValue pressureValue1 = GlobalParameters.controller.GetTouchController().GetStatusValue(26);
                    // the controller hands back one shared object, so each value is read before the next request
                    int optionaloptionalPressure1 = pressureValue1 != null ? pressureValue1.Value : 0;
                    TouchController.StatusValue pressureValue2 = GlobalParameters.controller.GetTouchController().GetStatusValue(35);
                    int optionalPressure2 = pressureValue2 != null ? pressureValue2.Value : 0;
                    // A value is shown only when exactly one of the two ids is positive. For
                    // example, 26=12 and 35=0 requests Id 26 again and reports that fresh answer.
                    // If both are positive, such as 26=5 and 35=7, or neither is, _statusValue
                    // stays null and 0 is sent.
                    if (optionaloptionalPressure1 > 0 && optionalPressure2 <= 0)
                        _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(26);
                    else if (optionalPressure2 > 0 && optionaloptionalPressure1 <= 0)
                        _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(35);
                    break;
            }

                if (_statusValue != null)
                    signalStrengthInt = _statusValue.Value;

            MVPContainer.PressureSensing_Presenter.OnUpdateSignalLevel(signalStrengthInt);
        }

        public void ReadFrequency()
        {
            if (GlobalParameters.controller.GetTouchController() == null)
            {
                return;
            }

            // Only ZXY110 is handled; every other type returns without touching the indicator bar.
            if (GlobalParameters.controller.GetTouchController().touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                TouchController.StatusValue _statusValue;

                int ChannelFrequencyRegister = 0;
                _statusValue = GlobalParameters.controller.GetTouchController().GetStatusValue(8);
                if (_statusValue != null)
                    ChannelFrequencyRegister = _statusValue.Value;

                // A zero or missing register sends nothing, so the indicator bar keeps its
                // previous text.
                if (ChannelFrequencyRegister > 0)
                {
                    decimal ChannelFrequency = (decimal)ChannelFrequencyRegister;
                    ChannelFrequency /= 1000;   // convert kHz into MHz

                    // Decimal.Round rounds half to even by default, so a register of 13560 gives
                    // 13.56 MHz, and 1005 gives 1.005, which becomes 1.00 MHz.
                    ChannelFrequency = Decimal.Round(ChannelFrequency, 2);
                    
                    MVPContainer.IndicatorBar_Presenter.UpdateStatus(ChannelFrequency.ToString("0.00") + " MHz");
                }
            }

        }
    }
}
