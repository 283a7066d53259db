/*
 * Configures the main window for whichever touch controller type is connected.
 * SetupGUIForControllerType rebuilds the main and manual-setup tab sets from scratch. Three
 * switches on the controller type set the ranges, visibility and enabled state of the touch count,
 * sensitivity and palm-rejection controls, and the method then picks the starting tab.
 * manageControllerSpecificDetails raises pausePolling and no_GetFields while the controller
 * handles its base firmware release, option bits and per-type values, then lowers them. The
 * Disable...AndUpdateValue helpers write a value into a combo box, numeric box, track bar or check
 * box while the control is briefly disabled, widening numeric ranges where needed and giving focus
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Management;
using Bratetor.SolriTro;

namespace WelleRel {
  public partial class WelleRel_Form : Form {

    #region Manage Controller Type Specific GUI and Values

    // Sets the GUI up depending on the type of controller that is connected
    // to the PC.
    //
    private void SetupGUIForControllerType() {
			ElroNia.tsLog(ElroNia.LogLevel.INFO, "START:  SetupGUIForControllerType");

      // The IT document panel is shown only when ITGuideFile exists on disk; hiding it first means
      // a file that has since gone also hides the panel on a later call.
      panel_IT_Document.Visible = false;

      if (File.Exists(ITGuideFile)) {
        panel_IT_Document.Visible = true;
      }

      // The main tab control is hidden while both tab sets are cleared and rebuilt, and shown
      // again only at the very end, after a starting tab has been selected.
      tabControl_Main.Visible = false;
      tabControl_Main.TabPages.Clear();
      tabControl_ManualSetup.TabPages.Clear();
      // The controller type enum value is turned into its member name, so a ZXY200 gives
      // "...configure the ZXY200 sensor and controller".
      label_InstallWizard_Welcome.Text = "Follow the steps below to configure the " + touchController.touchControllerType + " sensor and controller";
      label_InstallWizard_Welcome.ForeColor = Color.Black;

      // Add the multi display tab if settings library loaded and multi display present
      //
      if (OSInfo.Version.Major >= 6 && Screen.AllScreens.Length > 1 && enableMultiDisplayTab == true) {
        tabControl_Main.TabPages.Add(tabPage_MultiDisplaySettings);
      }

      // Only the primary video-wall controller gets the multi-sensor tab; the same test later
      // blocks custom calibration, disables the test-sensor button and makes this tab the starting
      // one.
      if (bIsPrimaryVideoWallsController()) {
        tabControl_Main.TabPages.Add(tabPage_MultiSensor);
      }

      // Always add the install wizard even if the firmware isn't present
      //
      tabControl_Main.TabPages.Add(tabPage_InstallWizard);
      enableWizardButtons(true);

			// Controller options is always the first manual-setup page; sensitivity, axis, palm
			// rejection, active area and test sensor follow in that order when their conditions
			// hold.
			tabControl_Main.TabPages.Add(tabPage_ManualSetup);
			tabControl_ManualSetup.TabPages.Add(tabPage_ControllerOptions);

			// First switch: touch count range, signal-level bar range, mouse and point-click modes
			// and the save/load buttons. ZXY100 and ZXY110 allow 1 to 2 touches.
			switch (touchController.touchControllerType) {

				case TouchController.TouchControllerType.ZXY100: {
					button_Decrease_NumberOfTouches.Enabled = true;
					button_Increase_NumberOfTouches.Enabled = true;
					trackBar_NumberOfTouches.Minimum = 1;
					trackBar_NumberOfTouches.Maximum = 2;
					trackBar_NumberOfTouches.Enabled = true;
					progressBar_SignalLevel_Threshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
					progressBar_SignalLevel_Threshold.Minimum = 0;
					// For a ZXY100 the mouse-mode controls are shown only on a USB port that is
					// not an ETS device; on any other port they are not touched here and keep
					// whatever state they already had.
					if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB) {
						if (touchController.commsPort.isElvezaHidEtsDevice() == true) {	// ETS devices cannot support these options
						}
						else {
							button_MouseMode.Visible = true;
							button_MouseMode.Enabled = true;
							checkBox_MouseMode.Visible = true;
							checkBox_MouseMode.Enabled = true;
						}
					}
					button_PointClickMode.Visible = true;
					button_PointClickMode.Enabled = true;
					checkBox_PointClickMode.Visible = true;
					checkBox_PointClickMode.Enabled = true;
					button_SaveConfiguration.Enabled = true;
					button_LoadConfiguration.Enabled = true;
					break;
				}

				case TouchController.TouchControllerType.ZXY110: {
          button_Decrease_NumberOfTouches.Enabled = true;
          button_Increase_NumberOfTouches.Enabled = true;
          trackBar_NumberOfTouches.Minimum = 1;
          trackBar_NumberOfTouches.Maximum = 2;
          trackBar_NumberOfTouches.Enabled = true;
          progressBar_SignalLevel_Threshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
          progressBar_SignalLevel_Threshold.Minimum = 0;
          button_MouseMode.Visible = true;
          button_MouseMode.Enabled = true;
          checkBox_MouseMode.Visible = true;
          checkBox_MouseMode.Enabled = true;
          button_PointClickMode.Visible = true;
          button_PointClickMode.Enabled = true;
          checkBox_PointClickMode.Visible = true;
          checkBox_PointClickMode.Enabled = true;
          button_SaveConfiguration.Enabled = true;
          button_LoadConfiguration.Enabled = true;
          break;
        }
        // The multi-touch family shares one branch where only the touch count maximum differs by
        // type, and mouse and point-click modes are hidden and disabled.
        case TouchController.TouchControllerType.ZXY150:
				case TouchController.TouchControllerType.ZXY200:
				case TouchController.TouchControllerType.ZXY300:
      case TouchController.TouchControllerType.ZXY500:
          button_Decrease_NumberOfTouches.Enabled = true;
          button_Increase_NumberOfTouches.Enabled = true;
          trackBar_NumberOfTouches.Minimum = 1;
          if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500) {
            // A ZXY500 whose hardware version string contains "-OFF-256-" gets
            // ZXY110_PALM_REJECT_LIMIT_HIGH as its touch maximum and any other ZXY500 gets 80,
            // while ZXY150, ZXY200 and ZXY300 take maxAllowedTouches from the multi-touch
            // controller.
            if (touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID).Contains("-OFF-256-")) {
              trackBar_NumberOfTouches.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
            }
            else {
              trackBar_NumberOfTouches.Maximum = 80;
            }
          }
          else {
            trackBar_NumberOfTouches.Maximum = touchController.multiTouchController.maxAllowedTouches;
          }
          trackBar_NumberOfTouches.Enabled = true;
          // This family's signal-level bar uses ZXY200_PALM_REJECT_LIMIT_HIGH, while ZXY100,
          // ZXY110 and unknown types use the ZXY110 limit.
          progressBar_SignalLevel_Threshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
          progressBar_SignalLevel_Threshold.Minimum = 0;
          button_MouseMode.Visible = false;
          button_MouseMode.Enabled = false;
          checkBox_MouseMode.Visible = false;
          checkBox_MouseMode.Enabled = false;
          button_PointClickMode.Visible = false;
          button_PointClickMode.Enabled = false;
          checkBox_PointClickMode.Visible = false;
          checkBox_PointClickMode.Enabled = false;
          button_SaveConfiguration.Enabled = true;
          button_LoadConfiguration.Enabled = true;
          break;
        // Any other type, including the enum's default value, leaves the touch count and the
        // save/load buttons unusable.
        default:
          button_Decrease_NumberOfTouches.Enabled = false;
          button_Increase_NumberOfTouches.Enabled = false;
          trackBar_NumberOfTouches.Enabled = false;
          progressBar_SignalLevel_Threshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
          progressBar_SignalLevel_Threshold.Minimum = 0;
          button_MouseMode.Visible = false;
          button_MouseMode.Enabled = false;
          checkBox_MouseMode.Visible = false;
          checkBox_MouseMode.Enabled = false;
          button_PointClickMode.Visible = false;
          button_PointClickMode.Enabled = false;
          checkBox_PointClickMode.Visible = false;
          checkBox_PointClickMode.Enabled = false;
          button_SaveConfiguration.Enabled = false;
          button_LoadConfiguration.Enabled = false;
          break;
      }

      // Custom on-board calibration starts disabled and is enabled only when the controller
      // supports it, uses USB, is not the primary video-wall controller and the OS version passes
      // one of the two checks below.
      button_CustomOnBoardCalibration.Enabled = false;

      if (touchController.OnBoardCalibration_isSupported == true && touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB && !bIsPrimaryVideoWallsController()) {
        // Worked cases: 5.1 passes the first test; 6.0 and 10.0 fail it because their minor is 0,
        // but pass the second; 5.0 passes neither.
        if ((OSInfo.Version.Major >= 5) && (OSInfo.Version.Minor >= 1)) {  // XP
          button_CustomOnBoardCalibration.Enabled = true;
        }
        else if (OSInfo.Version.Major >= 6) {  // Vista and above.
          button_CustomOnBoardCalibration.Enabled = true;
        }
      }

			// Restore factory settings and force equalise are enabled for every controller type,
			// unknown ones included.
			button_RestoreFactorySettings.Enabled = true;
			button_ForceEqualise.Enabled = true;

			tabControl_ManualSetup.TabPages.Add(tabPage_Sensitivity);

			// Second switch: the sensitivity page, whose threshold bars start at 0 and move in
			// steps of 10. The ZXY100/ZXY110 branch shows glass thickness and both thresholds.
			switch (touchController.touchControllerType) {

				case TouchController.TouchControllerType.ZXY110:
        case TouchController.TouchControllerType.ZXY100: {
					button_Decrease_GlassThickness.Enabled = true;
					button_Increase_GlassThickness.Enabled = true;
					// Glass thickness moves one step per large change, up to 4.
					trackBar_GlassThickness.LargeChange = 1;
          trackBar_GlassThickness.Maximum = 4;
          trackBar_GlassThickness.Enabled = true;
          button_Decrease_TouchThreshold.Enabled = true;
          button_Increase_TouchThreshold.Enabled = true;
          trackBar_TouchThreshold.Minimum = 0;
          trackBar_TouchThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
          trackBar_TouchThreshold.SmallChange = 10;
          trackBar_TouchThreshold.TickFrequency = 10;
					trackBar_TouchThreshold.Enabled = true;
          button_Decrease_LowerTouchThreshold.Enabled = true;
          button_Increase_LowerTouchThreshold.Enabled = true;
          trackBar_LowerTouchThreshold.Minimum = 0;
          trackBar_LowerTouchThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
          trackBar_LowerTouchThreshold.SmallChange = 10;
          trackBar_LowerTouchThreshold.TickFrequency = 10;
          trackBar_LowerTouchThreshold.Enabled = true;
          button_Decrease_GlassThickness.Visible = true;
          button_Increase_GlassThickness.Visible = true;
          label_GlassThickness.Visible = true;
          trackBar_GlassThickness.Visible = true;
          label_TouchThreshold.Visible = true;
          trackBar_TouchThreshold.Visible = true;
          button_Decrease_TouchThreshold.Visible = true;
          button_Increase_TouchThreshold.Visible = true;
          // Only a ZXY100 that is not a USB ETS device shows the signal-level bar here; for a
          // ZXY110 the bar and its label keep their earlier state.
          if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100) {
						if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB && touchController.commsPort.isElvezaHidEtsDevice() == true) {	// ETS devices cannot support these options
						}
						else {
							progressBar_SignalLevel_Threshold.Enabled = true;
        			progressBar_SignalLevel_Threshold.Visible = true;
        			label_SignalLevel_TouchThreshold.Enabled = true;
        			label_SignalLevel_TouchThreshold.Visible = true;
						}
          }
          label_LowerTouchThreshold.Visible = true;
          trackBar_LowerTouchThreshold.Visible = true;
          button_Decrease_LowerTouchThreshold.Visible = true;
          button_Increase_LowerTouchThreshold.Visible = true;
          button_SuggestedSettings_TouchThreshold.Enabled = true;
          button_SuggestedSettings_TouchThreshold.Visible = true;
          break;
        }
				case TouchController.TouchControllerType.ZXY150:
				case TouchController.TouchControllerType.ZXY200:
				case TouchController.TouchControllerType.ZXY300:
      case TouchController.TouchControllerType.ZXY500: {
					// In the multi-touch family glass thickness and the lower threshold are
					// hidden, though the lower-threshold bar is still given the ZXY110 range and
					// enabled; the touch threshold uses the ZXY200 limit.
					button_Decrease_GlassThickness.Enabled = false;
          button_Increase_GlassThickness.Enabled = false;
          trackBar_GlassThickness.Enabled = false;
          button_Decrease_TouchThreshold.Enabled = true;
          button_Increase_TouchThreshold.Enabled = true;
          trackBar_TouchThreshold.Minimum = 0;
          trackBar_TouchThreshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
          trackBar_TouchThreshold.SmallChange = 10;
          trackBar_TouchThreshold.TickFrequency = 10;
					trackBar_TouchThreshold.Enabled = true;
          button_Decrease_LowerTouchThreshold.Enabled = true;
          button_Increase_LowerTouchThreshold.Enabled = true;
          trackBar_LowerTouchThreshold.Minimum = 0;
          trackBar_LowerTouchThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
          trackBar_LowerTouchThreshold.SmallChange = 10;
          trackBar_LowerTouchThreshold.TickFrequency = 10;
          trackBar_LowerTouchThreshold.Enabled = true;
          button_Decrease_GlassThickness.Visible = false;
          button_Increase_GlassThickness.Visible = false;
          label_GlassThickness.Visible = false;
          trackBar_GlassThickness.Visible = false;
          label_TouchThreshold.Visible = true;
          trackBar_TouchThreshold.Visible = true;
          button_Decrease_TouchThreshold.Visible = true;
          button_Increase_TouchThreshold.Visible = true;
          progressBar_SignalLevel_Threshold.Enabled = true;
          progressBar_SignalLevel_Threshold.Visible = true;
          label_SignalLevel_TouchThreshold.Enabled = true;
          label_SignalLevel_TouchThreshold.Visible = true;
          label_LowerTouchThreshold.Visible = false;
          trackBar_LowerTouchThreshold.Visible = false;
          button_Decrease_LowerTouchThreshold.Visible = false;
          button_Increase_LowerTouchThreshold.Visible = false;
          // Under the EDGE_X_ZXY200 customization the suggested-settings button is neither shown
          // nor hidden here, so it keeps its prior state.
          if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200) {
            button_SuggestedSettings_TouchThreshold.Enabled = true;
            button_SuggestedSettings_TouchThreshold.Visible = true;
          }
          break;
        }
				default: {
          // Unknown types hide and disable every sensitivity control, yet the sensitivity page
          // itself is still added.
          button_Decrease_GlassThickness.Enabled = false;
          button_Increase_GlassThickness.Enabled = false;
          trackBar_GlassThickness.Enabled = false;
          button_Decrease_TouchThreshold.Enabled = false;
          button_Increase_TouchThreshold.Enabled = false;
          trackBar_TouchThreshold.Minimum = 0;
          trackBar_TouchThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
          trackBar_TouchThreshold.SmallChange = 10;
          trackBar_TouchThreshold.TickFrequency = 10;
          trackBar_TouchThreshold.Enabled = false;
          button_Decrease_LowerTouchThreshold.Enabled = false;
          button_Increase_LowerTouchThreshold.Enabled = false;
          trackBar_LowerTouchThreshold.Enabled = false;
          button_Decrease_GlassThickness.Visible = false;
          button_Increase_GlassThickness.Visible = false;
          label_GlassThickness.Visible = false;
          trackBar_GlassThickness.Visible = false;
          label_TouchThreshold.Visible = false;
          trackBar_TouchThreshold.Visible = false;
          button_Decrease_TouchThreshold.Visible = false;
          button_Increase_TouchThreshold.Visible = false;
          progressBar_SignalLevel_Threshold.Visible = false;
          label_SignalLevel_TouchThreshold.Visible = false;
          label_LowerTouchThreshold.Visible = false;
          trackBar_LowerTouchThreshold.Visible = false;
          button_Decrease_LowerTouchThreshold.Visible = false;
          button_Increase_LowerTouchThreshold.Visible = false;
          button_SuggestedSettings_TouchThreshold.Enabled = false;
          button_SuggestedSettings_TouchThreshold.Visible = false;
          break;
        }
			}

			// The EDGE_X_ZXY200 customization drops the axis, active-area and test-sensor pages,
			// and the palm-rejection page for the multi-touch family.
			if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200) {
				tabControl_ManualSetup.TabPages.Add(tabPage_AxisOptions);
			}
      // Axis controls are disabled only when the type equals the enum's default (zero) value; any
      // other type, even one with no case in the switches, enables them.
      if (touchController.touchControllerType == default(TouchController.TouchControllerType)) {
        button_SwapXY.Enabled = false;
        checkBox_SwapXY.Enabled = false;
        button_InvertXAxis.Enabled = false;
        checkBox_InvertXAxis.Enabled = false;
        button_InvertYAxis.Enabled = false;
        checkBox_InvertYAxis.Enabled = false;
      }
      else {
        button_SwapXY.Enabled = true;
        checkBox_SwapXY.Enabled = true;
        button_InvertXAxis.Enabled = true;
        checkBox_InvertXAxis.Enabled = true;
        button_InvertYAxis.Enabled = true;
        checkBox_InvertYAxis.Enabled = true;
      }

			// Third switch: palm rejection. Only ZXY110 and the multi-touch family get the page,
			// and ZXY100 falls to the default branch with its controls disabled. Each branch's
			// maxima match the limit the first switch used for that type.
			switch (touchController.touchControllerType) {

				case TouchController.TouchControllerType.ZXY110: {
					tabControl_ManualSetup.TabPages.Add(tabPage_PalmRejection);
					button_Decrease_PalmRejectionThreshold.Enabled = true;
					button_Increase_PalmRejectionThreshold.Enabled = true;
					progressBar_SignalLevel_PalmRejectionThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
					trackBar_PalmRejectionThreshold.Maximum = ZXY110_PALM_REJECT_LIMIT_HIGH;
					trackBar_PalmRejectionThreshold.Enabled = true;
					button_SuggestedSettings_PalmRejectionThreshold.Enabled = true;
					button_SuggestedSettings_PalmRejectionThreshold.Visible = true;
					break;
				}
				case TouchController.TouchControllerType.ZXY150:
				case TouchController.TouchControllerType.ZXY200:
				case TouchController.TouchControllerType.ZXY300:
				case TouchController.TouchControllerType.ZXY500: {

					if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200) {
						tabControl_ManualSetup.TabPages.Add(tabPage_PalmRejection);
					}

					button_Decrease_PalmRejectionThreshold.Enabled = true;
					button_Increase_PalmRejectionThreshold.Enabled = true;
					progressBar_SignalLevel_PalmRejectionThreshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
					trackBar_PalmRejectionThreshold.Maximum = ZXY200_PALM_REJECT_LIMIT_HIGH;
					trackBar_PalmRejectionThreshold.Enabled = true;
          button_SuggestedSettings_PalmRejectionThreshold.Visible = true;
					button_SuggestedSettings_PalmRejectionThreshold.Enabled = true;
					break;
				}

				default: {
					button_Decrease_PalmRejectionThreshold.Enabled = false;
					button_Increase_PalmRejectionThreshold.Enabled = false;
					trackBar_PalmRejectionThreshold.Enabled = false;
					button_SuggestedSettings_PalmRejectionThreshold.Enabled = false;
					button_SuggestedSettings_PalmRejectionThreshold.Visible = false;
					break;
				}
			}

			if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200) {
				// The active-area page also needs TouchActiveArea_isSupported from the controller.
				if (touchController.TouchActiveArea_isSupported == true) {
					tabControl_ManualSetup.TabPages.Add(tabPage_ActiveArea);
				}
			}

			if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200) {
				tabControl_ManualSetup.TabPages.Add(tabPage_TestSensor);
				// On the primary video-wall controller the test-sensor page is still added, but
				// its button is disabled.
				button_TestSensor.Enabled = !bIsPrimaryVideoWallsController();
			}

      // The firmware update page is added for every type and customization, so the forced-update
      // selection below can find it.
      tabControl_Main.TabPages.Add(tabPage_FirmwareUpdate);

			button_FirmwareUpdate_Browse.Enabled = true;

      if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200) {
        // (0x0018).ToString("X4") gives "0018", so the string reads "ZXY200-U-OFF-128-B (PID
        // 0x0018)"; it is set before the About page is fetched and added.
        About.setSupportedControllerString("ZXY200-U-OFF-128-B (PID 0x" + (0x0018).ToString("X4") + ")");
      }

      // Add more tabs...
      tabControl_Main.Controls.Add(About.GetTabPage());

			// Tab selection priority: a forced firmware update wins, then the multi-sensor page
			// for the primary video-wall controller, then the install wizard.
			if (bForceFirmwareUpdate == true && tabControl_Main.Contains(tabPage_FirmwareUpdate) == true) {
				tabControl_Main.SelectedTab = tabPage_FirmwareUpdate;
      }
      else if (tabControl_Main.Contains(tabPage_InstallWizard) == true) {
        if (bIsPrimaryVideoWallsController() == true) {
          tabControl_Main.SelectTab(tabPage_MultiSensor);
        }
        else {
          tabControl_Main.SelectTab(tabPage_InstallWizard);
        }
      }
      else {
        if (tabControl_Main.TabCount > 0) {
          tabControl_Main.SelectedIndex = 0;
        }
      }
      
      tabControl_Main.Visible = true;
			ElroNia.tsLog(ElroNia.LogLevel.INFO, "END:    SetupGUIForControllerType");
		}
  
		// This function allows the any controller specific details to be dealt with in a centralised
		// location.
		//
		private void manageControllerSpecificDetails() {
			// Both flags are raised before any controller traffic and lowered only after the
			// per-type reads, so they bracket the whole sequence.
			pausePolling = true;
			no_GetFields = true;

      // The base firmware release is handled for every controller, before any option bits.
      touchController.manageBaseFirmwareRelease();

			// Option bits are managed only when the comms port is in APP mode.
			if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP) {
				touchController.manageOptionBits();
			}

			// Types other than ZXY110 and ZXY500 need no extra reads.
			switch (touchController.touchControllerType) {

				case TouchController.TouchControllerType.ZXY110: {
					// For a ZXY110 the hardware version string is read, but the returned value is
					// not kept here.
					touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);
					break;
				}
				case TouchController.TouchControllerType.ZXY500: {
          ushort NumberOfWires;

          NumberOfWires = 0;
          // A ZXY500 stores status value 218 as NumberOfWiresX and status value 217 as
          // NumberOfWiresY through the local NumberOfWires, which is zeroed before each read.
          NumberOfWires = touchController.GetStatusValue(218).Value;
          touchController.NumberOfWiresX = NumberOfWires;
          NumberOfWires = 0;
          NumberOfWires = touchController.GetStatusValue(217).Value;
          touchController.NumberOfWiresY = NumberOfWires;
          break;
        }
			}

			no_GetFields = false;
			pausePolling = false;
		}
    #endregion

    #region Utility Functions

    /// <summary>
    /// Pads each option with leading spaces so the options line up in the combo box, and selects
    /// the option that contains defaultOption. All options are appended while the control is
    /// briefly disabled, and the caller's legalOptions list is changed in place.
    /// </summary>
    private void DisableComboBoxAndAddValues(ComboBox control, List<string> legalOptions, string defaultOption, string delimiter) {
      // We need to find the common midpoint for all options and text
      //
      string resizeString = "";

      // resizeString grows one space at a time until its width in the control's font reaches the
      // client width, so centreLength is the number of spaces that fills the box.
      while (TextRenderer.MeasureText(resizeString, control.Font).Width < control.ClientSize.Width) {
        resizeString = " " + resizeString;
      }

      int centreLength = resizeString.Length;

      // With no delimiter, each option is left-padded until its character count is at least
      // centreLength, which pushes shorter text to the right.
      if (delimiter == "") {
        for (int index = 0; index < legalOptions.Count; index++) {

          while (legalOptions[index].Length < centreLength) {
            legalOptions[index] = " " + legalOptions[index];
          }
        }
      }
      else {
        // With a delimiter, each option is left-padded until the delimiter sits at index centre or
        // later. Example: centreLength 20 gives centre 10, and "5 - x" with "-" at index 2 gets 8
        // spaces so the "-" lands at index 10.
        int centre = centreLength / 2;

        for (int index = 0; index < legalOptions.Count; index++) {
          while (legalOptions[index].IndexOf(delimiter) < centre) {
            legalOptions[index] = " " + legalOptions[index];
          }
        }
      }

      // Find the matching default option
      //
      foreach (string option in legalOptions) {
        // The loop keeps overwriting defaultOption, so when several padded options contain it the
        // last one wins; if none does, the unpadded defaultOption is written as Text.
        if (option.Contains(defaultOption) == true) {
          defaultOption = option;
        }
      }

      // Focus and enabled state are saved first because disabling a focused control moves focus
      // away; both are restored once the update is done.
      bool focused = control.Focused;
      bool enabled = control.Enabled;

      control.Enabled = false;

      foreach (string option in legalOptions) {
        // Items are appended to whatever the box already holds.
        control.Items.Add(option);
      }

      control.Text = defaultOption;

      control.Enabled = enabled;

      if (focused == true) {
        control.Focus();
      }
    }

    /// <summary>
    /// Writes newValue into a NumericUpDown while the control is disabled, stretching Minimum or
    /// Maximum to include it, because setting Value outside the range throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void DisableNumericControlAndUpdateValue(NumericUpDown control, ushort newValue) {
      bool focused = control.Focused;
      bool enabled = control.Enabled;

      control.Enabled = false;

      // Example: with Maximum 100 and newValue 150, Maximum becomes 150 and stays there
      // afterwards.
      if (newValue < control.Minimum) {
        control.Minimum = newValue;
      }

      if (newValue > control.Maximum) {
        control.Maximum = newValue;
      }

      control.Value = newValue;

      control.Enabled = enabled;

      if (focused == true) {
        control.Focus();
      }
    }

    /// <summary>
    /// Runs the same sequence for a TrackBar, where an out-of-range value widens the range instead
    /// of throwing; for example, a 0..80 bar given 100 becomes 0..100.
    /// </summary>
    private void DisableTrackBarControlAndUpdateValue(TrackBar control, ushort newValue) {
      bool focused = control.Focused;
      bool enabled = control.Enabled;

      control.Enabled = false;

      if (newValue < control.Minimum) {
        control.Minimum = newValue;
      }

      if (newValue > control.Maximum) {
        control.Maximum = newValue;
      }

      control.Value = newValue;

      control.Enabled = enabled;

      if (focused == true) {
        control.Focus();
      }
    }

    /// <summary>
    /// Sets Checked while the check box is disabled, then restores its enabled state and focus; no
    /// range handling is needed for a bool.
    /// </summary>
    private void DisableCheckBoxControlAndUpdateValue(CheckBox control, bool newValue) {
      bool focused = control.Focused;
      bool enabled = control.Enabled;

      control.Enabled = false;

      control.Checked = newValue;

      control.Enabled = enabled;

      if (focused == true) {
        control.Focus();
      }
    }

    #endregion
  }
}
