/*
 * Presents a grid of touch-sensor panels and lets the user choose which are inactive. It reads the
 * panel count and the skip mask from the controller, where bit n set means the panel with ID n is
 * skipped. It offers every rows-by-columns split of that count and draws the grid twice, in
 * landscape and portrait previews, as green (active) or red (skipped) draggable tiles.
 * currentSettings holds the edited values and appliedSettings the last values read or written, and
 * Apply is enabled only while they differ. InitialiseGUI must run before UpdateGUI, and the wiring
 * check inside it can end the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Models;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class MultiSensorPresenter : I_TabPage_Presenter
    {
        private readonly I_MultiSensorView view;
        /// <summary>
        /// Guide locations are tried in order: the parent of the working directory first, then the
        /// working directory itself.
        /// </summary>
        string[] MSUserGuideFileLocations = {
                Path.Combine(Directory.GetCurrentDirectory(), @"..") + @"\Documents\ZXY500 Multi-Sensor (EDGE) User Guide.pdf",
                Directory.GetCurrentDirectory() + @"\Documents\ZXY500 Multi-Sensor (EDGE) User Guide.pdf"
            };

        public string MSGuideFile
        {
            get
            {
                // Returns the first candidate that exists, or null when neither does.
                foreach (string guideFileLocation in MSUserGuideFileLocations)
                {
                    if (File.Exists(guideFileLocation))
                    {
                        return guideFileLocation;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Thread.Sleep uses this value after each equalization, so it blocks the calling thread
        /// for one second.
        /// </summary>
        private const int pauseAfterEqualize_mS = 1000;
        /// <summary>
        /// Process exit code used when the wiring check finds the controller reporting an unknown
        /// processor type.
        /// </summary>
        private const int INVALID_CONFIGURATION_EXIT_CODE = -1;

        /// <summary>
        /// Indices into the controller's status values, read with GetStatusValue.
        /// </summary>
        private const byte VW_STATUS_CPU_OPTIONS = 58;
        private const byte VW_STATUS_NUM_PANELS_Y = 59;
        private const byte VW_STATUS_NUM_PANELS_X = 60;
        private const byte VW_STATUS_PANEL_OPTIONS = 61;

        /// <summary>
        /// Indices into the controller's config parameters, read and written with
        /// Get/SetConfigParam. They are a separate index space from the status indices, which is
        /// why 58 appears in both.
        /// </summary>
        private const byte VW_CONFIG_NUM_PANELS_ROW = 58;
        /// <summary>
        /// The skip mask is stored as two 16-bit halves: bits 0-15 go in the first parameter and
        /// bits 16-31 in the second.
        /// </summary>
        private const byte VW_CONFIG_SKIP_MASK_LOW_BIT = 63;
        private const byte VW_CONFIG_SKIP_MASK_HIGH_BIT = 64;

        /// <summary>
        /// Panel count minus the set bits in the controller's skip mask, computed in UpdateGUI. The
        /// paint handlers use it as the target number of green tiles.
        /// </summary>
        private ushort numActivePanels;
        /// <summary>
        /// Static, so these values are shared by every instance. ComputeNumColumnsAndRows writes
        /// them and UpdateInactivePanelsValue reads them right after.
        /// </summary>
        static ushort numRowsOfPanels;
        static ushort numColummnsOfPanels;

        /// <summary>
        /// VideoWallSettings is a struct, so each assignment between these two fields copies every
        /// member.
        /// </summary>
        private VideoWallSettings currentSettings;
        private VideoWallSettings appliedSettings;
        /// <summary>
        /// SkipMask bit n marks the panel with ID n inactive. InternalSkipMask holds the same bits
        /// plus every bit at or above VW_NumSlaves set.
        /// </summary>
        public struct VideoWallSettings
        {
            public ushort VW_Rows;
            public ushort VW_Columns;
            public int VW_NumSlaves;
            public ulong SkipMask;
            public ulong InternalSkipMask;
        }

        /// <summary>
        /// A class rather than a struct, so entries already in a list can be recoloured in place
        /// during the paint handlers' back-fill pass.
        /// </summary>
        private class PanelData
        {
            public Color Panel_BackColour;
            public bool Panel_ActiveState;

            public PanelData(Color _colour, bool _state)
            {
                Panel_BackColour = _colour;
                Panel_ActiveState = _state;
            }
        }

        /// <summary>
        /// -1 means not yet known and 1 means primary. Only the value 1 is ever stored, so a
        /// non-primary controller is queried again on every call.
        /// </summary>
        private int isPrimaryVideoWallsController = -1;

        public MultiSensorPresenter(I_MultiSensorView _view)
        {
            view = _view;
            view.Presenter = this;
        }

        /// <summary>
        /// Initialise the UI Tab Controls to the values read from the controller
        /// </summary>
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            // Only a primary controller gets the tab, but the settings are still prepared below
            // either way.
            if (IsPrimaryVideoWallsController(_touchController))
            {
                _tabControl.TabPages.Add(_tabPage);
            }

            currentSettings = new VideoWallSettings();
            currentSettings.VW_Columns = 0;
            currentSettings.VW_Rows = 0;
            currentSettings.SkipMask = 0;

            // InitialiseSettings receives a copy of the struct and stores its result into
            // currentSettings itself.
            InitialiseSettings(currentSettings, _touchController);

            appliedSettings = new VideoWallSettings();
            // Starting with identical applied and current settings keeps Apply disabled until the
            // user edits something.
            appliedSettings = currentSettings;

            // If the processor type reads as unknown, this shows a warning and exits the process.
            CheckMultiSensorWiring(_touchController.GetVersionStringId(VersionStringId.PROCESSOR_TYPE));

            //respond to changes of the number of inactive panels
            view.InactivePanels_NumericUpDown.ValueChanged += new EventHandler(UpdateInactivePanelsValue);

            //register the softbuttons for keyboard stimulation during automated testing
            if (GlobalParameters.softKeys != null)
            {
                // Registers the Apply button as a soft key bound to Keys.A.
                GlobalParameters.softKeys.AddSoftKey(view.Apply_Button, "Apply", "&Apply", Keys.A);
            }
        }

        /// <summary>
        ///  update the controls with the values read from the controller
        /// </summary>
        public void UpdateGUI(TouchController _touchController)
        {
            if (IsPrimaryVideoWallsController(_touchController))
            {
                // OnMultiSensorOptionsChanged ignores combo changes while the combo is disabled,
                // so the rebuild below cannot feed back into the settings.
                view.MultiSensorOptions_ComboBox.Enabled = false;
                SetApplyButtonState(currentSettings, appliedSettings);

                currentSettings.VW_Columns = _touchController.GetStatusValue(VW_STATUS_NUM_PANELS_X).Value;
                currentSettings.VW_Rows = _touchController.GetStatusValue(VW_STATUS_NUM_PANELS_Y).Value;
                // The total panel count is rows times columns; for example, 2 columns and 3 rows
                // give 6.
                currentSettings.VW_NumSlaves = (currentSettings.VW_Rows * currentSettings.VW_Columns);

                //compute the possible screen column and row settings for the panels
                List<string> legalOptions = new List<string>();
                string defaultOption = "";
                // Each divisor d of the count gives an option "d x N/d = N/d x d". For 6 this
                // yields "1 x 6", "2 x 3", "3 x 2" and "6 x 1", each followed by its mirrored
                // form. The first number is read back as columns and the second as rows.
                for (int panelRows = 1; panelRows <= currentSettings.VW_NumSlaves; panelRows++)
                {
                    if (currentSettings.VW_NumSlaves % panelRows == 0)
                    {
                        int panelColumns = panelRows;
                        int numRows = (currentSettings.VW_NumSlaves / panelRows);

                        string legalOption = panelColumns.ToString() + " x " + numRows.ToString() + " = " + numRows.ToString() + " x " + panelColumns.ToString();
                        legalOptions.Add(legalOption);

                        // The option matching the controller's current layout becomes the default;
                        // with 2 columns and 3 rows that is "2 x 3 = 3 x 2".
                        if (panelColumns == currentSettings.VW_Columns && numRows == currentSettings.VW_Rows)
                        {
                            defaultOption = legalOption;
                        }
                    }
                }

                // With a zero panel count no option is produced, so the combo stays disabled.
                if (legalOptions.Count > 0)
                {
                    view.MultiSensorOptions_ComboBox.Enabled = true;
                    SetApplyButtonState(currentSettings, appliedSettings);
                }

                ClearMultiSensorOptions();
                UpdateMultiSensorOptions(legalOptions, defaultOption);
                RefreshMultiSensorOptions();

                /////////////////////////
                // Determine skip mask //
                /////////////////////////
                currentSettings.SkipMask = DetermineSensorSkipMask(_touchController);
                // A working copy of the mask, shifted away as the set bits are counted below.
                ulong numberOfSensors = currentSettings.SkipMask;

                //create an internal skip mask from the stored / determined skip mask. This is modified by the user
                currentSettings.InternalSkipMask = 0xFFFFFFFFFFFFFFFF;
                // For 6 panels, the low six bits become 0 and every higher bit 1, so positions
                // beyond the grid always read as skipped.
                currentSettings.InternalSkipMask <<= currentSettings.VW_NumSlaves;
                if (currentSettings.SkipMask != 0)
                {
                    currentSettings.InternalSkipMask |= currentSettings.SkipMask;
                }

                uint numOfSkippedPanels = 0;
                // Only the low 32 bits are counted, which matches the 32-bit width that
                // DetermineSensorSkipMask returns. For example, mask 0b101 counts 2 skipped
                // panels.
                for (int panelIndex = 0; panelIndex < 32; panelIndex++)
                {
                    if ((numberOfSensors & 0x01) == 1)
                    {
                        numOfSkippedPanels++;
                    }

                    numberOfSensors >>= 1;
                }
                numActivePanels = (ushort)(currentSettings.VW_NumSlaves - numOfSkippedPanels);

                // The handler is detached while the value is set from code, so
                // UpdateInactivePanelsValue does not treat it as a user edit.
                view.InactivePanels_NumericUpDown.ValueChanged -= UpdateInactivePanelsValue;
                view.InactivePanels_NumericUpDown.Value = numOfSkippedPanels;
                view.InactivePanels_NumericUpDown.ValueChanged += new EventHandler(UpdateInactivePanelsValue);

                // CreateMultiSensorPanels clears each preview before adding new tiles, so repeated
                // refreshes do not stack controls.
                CreateMultiSensorPanels(ScreenOrientation.Angle0, view.Landscape_Panel);
                CreateMultiSensorPanels(ScreenOrientation.Angle90, view.Portrait_Panel);

                // The freshly read controller state becomes the applied baseline, which disables
                // Apply.
                appliedSettings = currentSettings;
                SetApplyButtonState(currentSettings, appliedSettings);

                //repaint the "screens" with the currently active panels
                view.Landscape_Panel.Invalidate();
                view.Portrait_Panel.Invalidate();
            }
        }

        /// <summary>
        /// set the page auto scroll state
        /// </summary>
        public void OnResizeEnd(bool _bAutoScroll)
        {
            view.PageAutoScroll = _bAutoScroll;
        }

        /// <summary>
        /// Called when user changes the rows x columns description
        /// </summary>
        public void OnMultiSensorOptionsChanged()
        {
            // The combo is enabled only when UpdateGUI found at least one option, so changes made
            // during a rebuild are ignored.
            if (view.MultiSensorOptions_ComboBox.Enabled)
            {
                string multiSensorOptions = view.MultiSensorOptions_ComboBox.Text;
                // Parses the part before '=' and takes the number after 'x'. For "2 x 3 = 3 x 2"
                // this gives rows 3 and columns 6 / 3 = 2.
                multiSensorOptions = multiSensorOptions.Substring(0, multiSensorOptions.IndexOf('='));
                multiSensorOptions = multiSensorOptions.Split('x')[1];
                multiSensorOptions = multiSensorOptions.Trim();
                currentSettings.VW_Rows = ushort.Parse(multiSensorOptions);
                currentSettings.VW_Columns = (ushort)(currentSettings.VW_NumSlaves / currentSettings.VW_Rows);

                view.Landscape_Panel.Controls.Clear();
                view.Portrait_Panel.Controls.Clear();

                CreateMultiSensorPanels(ScreenOrientation.Angle0, view.Landscape_Panel);
                CreateMultiSensorPanels(ScreenOrientation.Angle90, view.Portrait_Panel);

                //repaint the "screens" with with active panel arrangement
                view.Landscape_Panel.Invalidate();
                view.Portrait_Panel.Invalidate();

                SetApplyButtonState(currentSettings, appliedSettings);
            }
        }

        /// <summary>
        /// write the settings into the touch controller
        /// </summary>
        public void OnMultiSensorApply(TouchController _touchController)
        {
            // Only the row count and the skip mask are written. The ushort casts keep bits 0-15
            // and 16-31, so any higher bits are dropped.
            _touchController.SetConfigParam(VW_CONFIG_NUM_PANELS_ROW, currentSettings.VW_Rows);
            _touchController.SetConfigParam(VW_CONFIG_SKIP_MASK_LOW_BIT, (ushort)(currentSettings.SkipMask & 0xFFFF));
            _touchController.SetConfigParam(VW_CONFIG_SKIP_MASK_HIGH_BIT, (ushort)(currentSettings.SkipMask >> 16));

            // The written values become the new baseline, which disables Apply.
            appliedSettings = currentSettings;
            SetApplyButtonState(currentSettings, appliedSettings);

            //do the equalize
            _touchController.ForceEqualization();
            // The pause runs on the caller's thread after the controller is asked to equalize.
            Thread.Sleep(pauseAfterEqualize_mS);
        }

        /// <summary>
        /// Determine if this is the Primary touch device in a multi sensor (EDGE) setup
        /// </summary>
        public bool IsPrimaryVideoWallsController(TouchController _touchController)
        {
            bool primaryController = false;
            if (isPrimaryVideoWallsController == -1)
            {
                // A controller counts as primary only when it is one particular controller type,
                // supports video walls, and reports 1 for both the panel-options and CPU-options
                // status values.
                if (TouchController.TouchControllerType.ZXY500 == _touchController.touchControllerType && _touchController.VideoWalls_isSupported && 1 == _touchController.GetStatusValue(VW_STATUS_PANEL_OPTIONS).Value && 1 == _touchController.GetStatusValue(VW_STATUS_CPU_OPTIONS).Value)
                {
                    isPrimaryVideoWallsController = 1;
                }
            }
            if (isPrimaryVideoWallsController == 1)
                primaryController = true;

            return primaryController;
        }

        /// <summary>
        /// Called when the number of Inactive Settings value is changed. It works out the panels to hide based on the configuration settings
        /// </summary>
        public void UpdateInactivePanelsValue(object sender, EventArgs e)
        {
            // Holds the requested number of inactive panels.
            ushort newInactivePanels = (ushort)view.InactivePanels_NumericUpDown.Value;
            ulong skipMaskChange = 1;
            // The new panel total is the stored active count plus the requested inactive count.
            // When numActivePanels matches the green tiles, this equals the current tile count
            // plus deltaInactive.
            ushort newNumActivePanels = (ushort)(this.numActivePanels + newInactivePanels);

            int numPanels = 0;
            int currentInactiveNum = 0;
            // The landscape preview is the reference for how many tiles exist and how many are
            // currently red.
            foreach (VWDraggablePanel panel in view.Landscape_Panel.Controls)
            {
                if (panel.isActive == false)
                {
                    currentInactiveNum++;
                }
                numPanels++;
            }

            int deltaInactive = newInactivePanels - currentInactiveNum;
            if (deltaInactive > 0)
            {
                // Builds a run of deltaInactive one-bits; for example, delta 2 gives 0b11.
                if (deltaInactive > 1)
                {
                    for (int skipMaskBitIndex = 0; skipMaskBitIndex < (deltaInactive - 1); skipMaskBitIndex++)
                    {
                        skipMaskChange <<= 1;
                        skipMaskChange += 1;
                    }
                }

                // Moves the run just past the existing tiles, so with 6 tiles 0b11 becomes bits 6
                // and 7. The new inactive panels are therefore appended at IDs 6 and 7.
                for (int skipMaskBitIndex = 0; skipMaskBitIndex < numPanels; skipMaskBitIndex++)
                {
                    skipMaskChange <<= 1;
                }
            }

            // increase active screens = decrease skip mask value
            if (deltaInactive < 0)
            {
                int numActiveToSet = deltaInactive * -1;
                int numActiveSet = 0;
                ulong currentSkipMask = currentSettings.SkipMask;
                ulong newSkipMask = 0;
                ulong bitSetOne = 0;
                // The first indexToTurnOn set bits are kept. Once that many have been counted,
                // numActiveSet stops increasing, so every later set bit is collected.
                int indexToTurnOn = (currentInactiveNum - numActiveToSet);

                // Example: mask bits 2, 3 and 5 with 3 inactive reduced to 1 gives indexToTurnOn
                // 1. Bit 2 is kept and bits 3 and 5 are collected, so the XOR below clears them
                // and leaves only bit 2.
                for (int skipMaskBitIndex = 0; skipMaskBitIndex < numPanels; skipMaskBitIndex++)
                {
                    if (((currentSkipMask >> skipMaskBitIndex) & 0x01) == 1)
                    {
                        if (numActiveSet == indexToTurnOn)
                        {
                            bitSetOne = (ulong)1 << skipMaskBitIndex;
                            newSkipMask |= bitSetOne;
                        }
                        else
                        {
                            numActiveSet++;
                        }
                    }
                }
                skipMaskChange = newSkipMask;
            }

            // apply changes
            currentSettings.SkipMask ^= skipMaskChange;

            // update display
            ComputeNumColumnsAndRows(newNumActivePanels);
            currentSettings.VW_Rows = numRowsOfPanels;
            currentSettings.VW_Columns = numColummnsOfPanels;
            currentSettings.VW_NumSlaves = newNumActivePanels;

            List<string> legalOptions = new List<string>();
            string defaultOption = "";
            // Same divisor enumeration as in UpdateGUI, applied to the new total.
            for (int panelRows = 1; panelRows <= currentSettings.VW_NumSlaves; panelRows++)
            {
                if (currentSettings.VW_NumSlaves % panelRows == 0)
                {
                    int panelColumns = panelRows;
                    int numRows = (currentSettings.VW_NumSlaves / panelRows);

                    string legalOption = panelColumns.ToString() + " x " + numRows.ToString() + " = " + numRows.ToString() + " x " + panelColumns.ToString();
                    legalOptions.Add(legalOption);

                    if (panelColumns == currentSettings.VW_Columns && numRows == currentSettings.VW_Rows)
                    {
                        defaultOption = legalOption;
                    }
                }
            }

            // The tiles are rebuilt from the new SkipMask and layout so that they match the new
            // total.
            view.Landscape_Panel.Controls.Clear();
            view.Portrait_Panel.Controls.Clear();

            CreateMultiSensorPanels(ScreenOrientation.Angle0, view.Landscape_Panel);
            CreateMultiSensorPanels(ScreenOrientation.Angle90, view.Portrait_Panel);

            view.Landscape_Panel.Invalidate();
            view.Portrait_Panel.Invalidate();

            ClearMultiSensorOptions();
            UpdateMultiSensorOptions(legalOptions, defaultOption);
            RefreshMultiSensorOptions();

            SetApplyButtonState(currentSettings, appliedSettings);
        }

        /// <summary>
        /// Called when the portait or landscape image is updated
        /// </summary>
        public void MultiSensor_Landscape_Paint(object sender, PaintEventArgs e)
        {
            // Each red tile sets the bit at its ID. Shifting 0 adds nothing, so green tiles leave
            // their bit clear.
            ulong skip = 0;
            foreach (VWDraggablePanel control in view.Landscape_Panel.Controls)
            {
                if (control.isActive)
                {
                    skip |= (ulong)0 << control.ID;
                }
                else
                {
                    skip |= (ulong)1 << control.ID;
                }
            }
            // The landscape tiles always overwrite SkipMask here, even when this handler was
            // reached from the portrait handler.
            currentSettings.SkipMask = skip;

            // For a real paint event the sender is a control, so its ToString never equals this
            // marker string. The handler then hands off to the portrait handler, passing the
            // landscape marker so the two do not recurse.
            if (sender.ToString() != "panel_MultiSensor_Portrait_Paint")
            {
                currentSettings.SkipMask = skip;
                MultiSensor_Portrait_Paint("panel_MultiSensor_Landscape_Paint", null);
            }else { 
                // Reached only from the portrait handler; it recolours the landscape tiles so that
                // exactly numActivePanels are green, as far as the tile count allows.
                int activeSensors = 0;

                #region check the number of sensors is equal to the wanted number.
                List<PanelData> panelDatas = new List<PanelData>();
                for (int index = 0; index < view.Landscape_Panel.Controls.Count; index++)
                {
                    // A tile in Controls order turns red if its ID bit is set in InternalSkipMask
                    // or if the green quota is already filled; otherwise it turns green.
                    if ((currentSettings.InternalSkipMask >> ((VWDraggablePanel)view.Landscape_Panel.Controls[index]).ID & 0x01) == 1 || activeSensors >= numActivePanels)
                    {
                        panelDatas.Add(new PanelData(Color.Red, false));
                    }
                    else
                    {
                        panelDatas.Add(new PanelData(Color.Green, true));
                        activeSensors++;
                    }

                    //check if all the panels have been checked and the required panel numbers are not satisfied
                    if (index == view.Landscape_Panel.Controls.Count - 1 && activeSensors < numActivePanels)
                    {
                        // If the quota is still short after the last tile, red tiles are turned
                        // green from the end backwards. For example, 6 tiles with IDs 0 and 1
                        // masked and a quota of 5 end with only tile 0 red.
                        for (int panelDataIndex = index; panelDataIndex >= 0; panelDataIndex--)
                        {
                            if (panelDatas[panelDataIndex].Panel_ActiveState == false)
                            {
                                panelDatas[panelDataIndex].Panel_BackColour = Color.Green;
                                panelDatas[panelDataIndex].Panel_ActiveState = true;
                                activeSensors++;
                            }

                            if (activeSensors == numActivePanels)
                            {
                                break;
                            }
                        }
                    }
                }

                // Indices here are positions in Controls, which is the same order in which
                // panelDatas was filled.
                for (int index = 0; index < view.Landscape_Panel.Controls.Count; index++)
                {
                    ((VWDraggablePanel)view.Landscape_Panel.Controls[index]).BackColor = panelDatas[index].Panel_BackColour;
                    ((VWDraggablePanel)view.Landscape_Panel.Controls[index]).isActive = panelDatas[index].Panel_ActiveState;
                }

                panelDatas.Clear();
                #endregion
            }
        }

        /// <summary>
        /// ditto
        /// </summary>
        public void MultiSensor_Portrait_Paint(object sender, PaintEventArgs e)
        {
            // Mirror of the landscape handler, with the roles of the two previews swapped.
            ulong skip = 0;
            foreach (VWDraggablePanel control in view.Portrait_Panel.Controls)
            {
                if (control.isActive)
                {
                    skip |= (ulong)0 << control.ID;
                }
                else
                {
                    skip |= (ulong)1 << control.ID;
                }
            }

            // A real paint event stores the portrait mask and passes control to the landscape
            // handler. That handler overwrites SkipMask from its own tiles and then recolours the
            // landscape preview.
            if (sender.ToString() != "panel_MultiSensor_Landscape_Paint")
            {
                currentSettings.SkipMask = skip;
                MultiSensor_Landscape_Paint("panel_MultiSensor_Portrait_Paint", null);
            }else { 
                // Reached only when the landscape handler calls in; it recolours the portrait
                // tiles to the same active quota.
                int activeSensors = 0;

                #region check the number of sensors is equal to the wanted number.
                List<MultiSensorPresenter.PanelData> panelDatas = new List<MultiSensorPresenter.PanelData>();

                for (int index = 0; index < view.Portrait_Panel.Controls.Count; index++)
                {
                    if ((currentSettings.InternalSkipMask >> ((VWDraggablePanel)view.Portrait_Panel.Controls[index]).ID & 0x01) == 1 || activeSensors >= numActivePanels)
                    {
                        panelDatas.Add(new PanelData(Color.Red, false));
                    }
                    else
                    {
                        panelDatas.Add(new PanelData(Color.Green, true));
                        activeSensors++;
                    }

                    //check if all the panels have been checked and the required panel numbers are not satisfied
                    if (index == view.Portrait_Panel.Controls.Count - 1 && activeSensors < numActivePanels)
                    {
                        for (int panelDataIndex = index; panelDataIndex >= 0; panelDataIndex--)
                        {
                            if (panelDatas[panelDataIndex].Panel_ActiveState == false)
                            {
                                panelDatas[panelDataIndex].Panel_BackColour = Color.Green;
                                panelDatas[panelDataIndex].Panel_ActiveState = true;
                                activeSensors++;
                            }

                            if (activeSensors == numActivePanels)
                            {
                                break;
                            }
                        }
                    }
                }

                for (int index = 0; index < view.Portrait_Panel.Controls.Count; index++)
                {
                    ((VWDraggablePanel)view.Portrait_Panel.Controls[index]).BackColor = panelDatas[index].Panel_BackColour;
                    ((VWDraggablePanel)view.Portrait_Panel.Controls[index]).isActive = panelDatas[index].Panel_ActiveState;
                }

                panelDatas.Clear();
                #endregion
            }
        }

        /// <summary>
        /// force an update of the multi sensor controller - called when calibration is performed as part of other settings
        /// changed by the user e.g. touch threshold
        /// </summary>
        public void ForceUpdateMultiSensorController(TouchController _touchController)
        {
            //only update the SmartWall controller
            if (MVPContainer.MultiSensor_Presenter.IsPrimaryVideoWallsController(_touchController))
            {
                // Nothing happens if the options presenter is not set; otherwise the controller
                // equalizes, the code waits, and the tab is re-read from the controller.
                if (MVPContainer.ControllerOptions_Presenter != null)
                {
                    MVPContainer.ControllerOptions_Presenter.OnForceEqualize(_touchController);
                    Thread.Sleep(pauseAfterEqualize_mS);
                    UpdateGUI(_touchController);
                }
            }
        }

        /// <summary>
        /// setup the common settings prior to editing
        /// </summary>
        private void InitialiseSettings(VideoWallSettings _settings, TouchController _touchController)
        {
            // Values are stored only for a primary controller, so otherwise currentSettings keeps
            // the zeros set by InitialiseGUI.
            if (IsPrimaryVideoWallsController(_touchController))
            {
                _settings.VW_Columns = _touchController.GetStatusValue(VW_STATUS_NUM_PANELS_X).Value;
                _settings.VW_Rows = _touchController.GetStatusValue(VW_STATUS_NUM_PANELS_Y).Value;
                _settings.VW_NumSlaves = (_settings.VW_Rows * _settings.VW_Columns);
                // All bits are set until UpdateGUI rebuilds this mask from the controller's skip
                // mask.
                _settings.InternalSkipMask = 0xFFFFFFFFFFFFFFFF;
                currentSettings = _settings;
            }
        }

        private void ClearMultiSensorOptions()
        {
            view.MultiSensorOptions_ComboBox.Items.Clear();
        }

        private void UpdateMultiSensorOptions(List<string> _legalOptions, string _defaultOption)
        {
            foreach (String legalOption in _legalOptions)
            {
                // The whole list, the default and the "=" separator are passed once to a shared
                // helper, as soon as any option is missing. Because the combo is cleared first,
                // this happens whenever the list is not empty.
                if (!view.MultiSensorOptions_ComboBox.Items.Contains(legalOption))
                {
                    //add the min, max values as well as the default value
                    GlobalFunctions.DisableComboBoxAndAddValues(view.MultiSensorOptions_ComboBox, _legalOptions, _defaultOption, "=");
                    break;
                }
            }
        }

        private void RefreshMultiSensorOptions()
        {
            // Invalidate schedules a repaint, which runs the paint handlers that recolour the
            // tiles.
            view.Landscape_Panel.Invalidate();
            view.Portrait_Panel.Invalidate();
        }

        /// <summary>
        /// get the sensor skip mask from the controller
        /// </summary>
        private ulong DetermineSensorSkipMask(TouchController _touchController)
        {
            ushort skipSensorLowBit = _touchController.GetConfigParam(VW_CONFIG_SKIP_MASK_LOW_BIT).Value;
            ushort skipSensorHighBit = _touchController.GetConfigParam(VW_CONFIG_SKIP_MASK_HIGH_BIT).Value;

            // Combines the two halves into one 32-bit value; low 0x0003 and high 0x0001 give
            // 0x00010003. The uint cast keeps all 32 bits even when the int shift sets the sign
            // bit.
            ulong skipSensor = (uint)(skipSensorLowBit + (skipSensorHighBit << 16));

            //clear off the bits above the legal nums as we dont want them to show up as caused skipped sensors
            ulong indexValue = 1;
            // Clears every bit from VW_NumSlaves up to bit 62, so VW_NumSlaves must already be
            // set; UpdateGUI sets it before calling this method.
            for (int index = 0; index <= 62; index++)
            {
                if (index > (currentSettings.VW_NumSlaves - 1))
                {
                    skipSensor &= ~indexValue;
                }
                indexValue <<= 1;
            }

            return skipSensor;
        }

        /// <summary>
        /// checks if the controller has been started before all the controllers are ready. The primary will have fired the LEDS RED, ERRORED state
        /// If this is the case, inform the user to check the wiring of all addtional controllers and then restart.
        /// 
        /// </summary>
        private void CheckMultiSensorWiring(string _processorType)
        {
            // A processor type of "00" is taken to mean that the multi-sensor wiring is not
            // working.
            if (_processorType == "00")
            {//we are receiving unknown values from the controller - probably because there is an issue somewhere in the wiring of multi sensor (EDGE)
                string messageToDisplay = "A Multi-Sensor (EDGE) setup has been detected, however it is not operating correctly!\r\n";
                messageToDisplay += "\r\n";
                messageToDisplay += "\r\nPlease check the following:\r\n";
                messageToDisplay += "- All the controllers are powered up via their USB cables\r\n";
                messageToDisplay += "- Only the primary controller has the Primary Select switch set\r\n";
                messageToDisplay += "- The loop cables (RJ45) are connected as per the installation guide\r\n";
                messageToDisplay += "\r\n";
                messageToDisplay += "Open the installation guide now?\r\n";
                // The warning is owned by the startup form, and the guide opens only if the user
                // answers Yes and a guide file is found.
                if (DialogResult.Yes == MessageBox.Show(GlobalParameters.startup, messageToDisplay, "Warning - Multi-Sensor (EDGE) Configuration Problem", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    if (MSGuideFile != null)
                    {
                        if (File.Exists(MSGuideFile))
                        {
                            Process.Start(MSGuideFile);
                        }
                        else
                        {
                            string messageToDisplay2 = "Unable to locate Multi-Sensor (EDGE) User Guide\r\n";
                            messageToDisplay2 += "\r\n";
                            messageToDisplay2 += "Please contact Bratetor support at support@vendor.example";
                            MessageBox.Show(GlobalParameters.startup, messageToDisplay2, "Error - Multi-Sensor (EDGE) User Guide Missing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                // The process exits after the dialog in every case, whichever answer was given.
                System.Environment.Exit(INVALID_CONFIGURATION_EXIT_CODE);
            }

            //otherwise the controller has started up correctly in multi sensor (EDGE) mode
            return;
        }

        /// <summary>
        /// Maps a slave ID to a grid cell, with X as the column and Y as the row. With 3 rows and 2
        /// columns, IDs 5 and 4 fill the top row left to right, IDs 0 and 1 run down column 0, and
        /// IDs 2 and 3 run up column 1, giving ID0 (0,1), ID1 (0,2), ID2 (1,2), ID3 (1,1), ID4
        /// (1,0) and ID5 (0,0).
        /// </summary>
        private static Point GetPanelIndexFromSlaveID(uint _slaveID, ushort _numRowsOfPanels, ushort _numColumnsOfPanels)
        {
            Point PanelIndex = new Point(0, 0);

            int numPanels = _numRowsOfPanels * _numColumnsOfPanels;
            // With one row every ID takes this branch, so the divisor (rows - 1) below is only
            // used when there are at least two rows.
            if (_slaveID >= numPanels - _numColumnsOfPanels)
            {//last R0W
                PanelIndex.X = (int)_slaveID - (numPanels - _numColumnsOfPanels);
                PanelIndex.Y = 0;
            }
            else
            {//get the row
                PanelIndex.X = (int)(_numColumnsOfPanels - 1 - (_slaveID / (_numRowsOfPanels - 1)));
                //get the column
                int column = ((_numColumnsOfPanels - 1 - PanelIndex.X) * (_numRowsOfPanels - 1));
                if (PanelIndex.X % 2 == 0)
                {
                    PanelIndex.Y = (int)((_numRowsOfPanels - 1) - (_slaveID - column));
                }
                else
                {
                    PanelIndex.Y = (int)((1 + _slaveID) - column);
                }
            }
            // Mirrors the column so that the layout computed above is flipped left to right.
            PanelIndex.X = _numColumnsOfPanels - PanelIndex.X - 1;

            return PanelIndex;
        }

        private void ComputeNumColumnsAndRows(ushort _numPanels)
        {
            // Starts from the row count stored on the controller, read through the global
            // controller rather than a passed-in one.
            numRowsOfPanels = GlobalParameters.controller.GetTouchController().GetConfigParam(VW_CONFIG_NUM_PANELS_ROW).Value;

            // For example, a stored row count of 2 with 8 panels gives 2 rows and 4 columns, while
            // 7 panels fall back to 1 row and 7 columns.
            if (_numPanels < numRowsOfPanels || _numPanels % numRowsOfPanels != 0)
            {
                numRowsOfPanels = 1;
            }
            numColummnsOfPanels = (ushort)(_numPanels / numRowsOfPanels);
        }

        private void VWDraggablePanel_Moved(object sender, EventArgs e)
        {
            ulong outputValue = 0;

            // The parent's name decides which preview the moved tile belongs to, and the mask is
            // rebuilt from that preview's tiles.
            if (((VWDraggablePanel)sender).Parent.Name == "panel_MultiSensor_Landscape")
            {
                foreach (VWDraggablePanel control in view.Landscape_Panel.Controls)
                {
                    if (control.isActive)
                    {
                        outputValue |= (ulong)0 << control.ID;
                    }
                    else
                    {
                        outputValue |= (ulong)1 << control.ID;
                    }
                }
            }
            else
            {
                foreach (VWDraggablePanel control in view.Portrait_Panel.Controls)
                {
                    if (control.isActive)
                    {
                        outputValue |= (ulong)0 << control.ID;
                    }
                    else
                    {
                        outputValue |= (ulong)1 << control.ID;
                    }
                }
            }

            //create an internal skip mask from the stored skip mask. This is modified by the user
            ulong tempMask = 0xFFFFFFFFFFFFFFFF;
            // Sets every bit at or above the panel count, matching how UpdateGUI builds
            // InternalSkipMask.
            tempMask <<= currentSettings.VW_NumSlaves;
            if (currentSettings.SkipMask != outputValue)
            {
                currentSettings.SkipMask = outputValue;
            }
            outputValue |= tempMask;

            if (outputValue != currentSettings.InternalSkipMask)
            {
                currentSettings.InternalSkipMask = outputValue;
            }

            SetApplyButtonState(currentSettings, appliedSettings);
        }

        private void CreateMultiSensorPanels(ScreenOrientation _screenOrientation, Panel _panel)
        {
            // Gaps are in pixels. Each tile's size is found from both the width and the height
            // limit and kept at 16:9.
            int panelWidthGap = 2; //the space between panel either side of the centre line of the panel (to add extra surround)
            int panelHeightGap = 2;//the space between panel either side of the centre line of the panel (to add extra surround)
            int pad_X = 0;
            int pad_Y = 0;

            _panel.Controls.Clear();

            float screenWidth = _panel.ClientSize.Width - (currentSettings.VW_Columns + 1) * panelWidthGap;
            screenWidth /= currentSettings.VW_Columns;
            float screenHeight = screenWidth * 9 / 16;

            float screenHeight2 = _panel.ClientSize.Height - (currentSettings.VW_Rows + 1) * panelHeightGap; ;
            screenHeight2 /= currentSettings.VW_Rows;
            float screenWidth2 = screenHeight2 * 16 / 9;

            // Picks the tighter fit. For a 400x300 client with 2 columns and 3 rows, the width
            // limit gives 197x110.8 and the height limit gives 173x97.3, so the tiles become
            // 173x97.3.
            if (screenWidth2 >= screenHeight)
            {
                if (screenWidth2 > screenWidth)
                {
                    screenWidth2 = screenWidth;
                }
                screenHeight = screenWidth2 * 9 / 16;
            }
            else
            {
                if (screenHeight > screenHeight2)
                {
                    screenHeight = screenHeight2;
                }
                screenWidth2 = screenHeight * 16 / 9;
            }

            // In portrait the tile width and height swap, so each tile is taller than it is wide.
            if (_screenOrientation == ScreenOrientation.Angle90)
            {
                float temp = screenHeight;
                screenHeight = screenWidth2;
                screenWidth2 = temp;
            }

            // don't have real gaps
            if (_screenOrientation == ScreenOrientation.Angle0)
            {
                // The padding centres the grid. For the example above, the width is 173*2 + 3 =
                // 349, so pad_X is 200 - 174.5, truncated to 25.
                float width = (screenWidth2 * currentSettings.VW_Columns) + (panelWidthGap * currentSettings.VW_Columns - 1);
                pad_X = ((int)(_panel.ClientSize.Width / 2 - width / 2));
                float height = (screenHeight * currentSettings.VW_Rows) + (panelHeightGap * currentSettings.VW_Rows - 1);
                pad_Y = ((int)(_panel.ClientSize.Height / 2 - height / 2));
            }
            else
            {
                float width = (screenWidth2 * currentSettings.VW_Rows) + (panelWidthGap * currentSettings.VW_Rows - 1);
                pad_X = ((int)(_panel.ClientSize.Width / 2 - width / 2));
                float height = (screenHeight * currentSettings.VW_Columns) + (panelHeightGap * currentSettings.VW_Columns - 1);
                pad_Y = ((int)(_panel.ClientSize.Height / 2 - height / 2));
            }

            // Tile IDs run from 0 to VW_NumSlaves - 1 and match the skip mask bit positions.
            for (int activeIndex = 0; activeIndex < currentSettings.VW_NumSlaves; activeIndex++)
            {
                VWDraggablePanel panel = new VWDraggablePanel();
                // Moving a tile rebuilds the skip masks through VWDraggablePanel_Moved.
                panel.OnPanelMove += new EventHandler(VWDraggablePanel_Moved);
                panel.ID = activeIndex;

                Point rowColummnNumber = MultiSensorPresenter.GetPanelIndexFromSlaveID((uint)activeIndex, currentSettings.VW_Rows, currentSettings.VW_Columns);
                // Rotates the cell for portrait: the new column is the old row and the new row is
                // columns - 1 - old column.
                if (_screenOrientation == ScreenOrientation.Angle90)
                {
                    int temp = rowColummnNumber.Y;
                    rowColummnNumber.Y = currentSettings.VW_Columns - 1 - rowColummnNumber.X;
                    rowColummnNumber.X = temp;
                }
                panel.rowColummnNumber = rowColummnNumber;
                float horzLocation = pad_X + (screenWidth2 * rowColummnNumber.X) + (panelWidthGap * (rowColummnNumber.X + 1));
                float vertLocation = pad_Y + (screenHeight * rowColummnNumber.Y) + (panelHeightGap * (rowColummnNumber.Y + 1));
                panel.Width = (int)screenWidth2;
                panel.Height = (int)screenHeight;
                panel.Location = new Point((int)horzLocation, (int)vertLocation);
                
                // The tile's colour and state come straight from its skip mask bit: red and
                // inactive when set, green and active when clear.
                if (((currentSettings.SkipMask >> (activeIndex)) & 0x01) == 1)
                {
                    panel.BackColor = Color.Red;
                    panel.isActive = false;
                }
                else
                {
                    panel.BackColor = Color.Green;
                    panel.isActive = true;
                }
                panel.Visible = true;
                _panel.Controls.Add(panel);
            }
        }

        private void SetApplyButtonState(VideoWallSettings _currentSettings, VideoWallSettings _appliedSettings)
        {
            bool valid = true;
            // Apply stays disabled only when all five fields equal the applied values; any
            // difference enables it.
            if (_currentSettings.VW_Rows == _appliedSettings.VW_Rows &&
                _currentSettings.VW_Columns == _appliedSettings.VW_Columns &&
                _currentSettings.VW_NumSlaves == _appliedSettings.VW_NumSlaves &&
                _currentSettings.SkipMask == _appliedSettings.SkipMask &&
                _currentSettings.InternalSkipMask == _appliedSettings.InternalSkipMask)
            {
                valid = false;
            }
            view.Apply_Button.Enabled = valid;
        }
    }
}
