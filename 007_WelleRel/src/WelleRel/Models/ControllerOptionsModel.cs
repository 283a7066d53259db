using System;
using WelleRel.Views;
using WelleRel.Presenters;
using Bratetor.SolriTro;
using System.IO;
using System.Windows.Forms;
using System.Threading;


namespace WelleRel.Models
{
    public class ControllerOptionsModel : I_ControllerOptionsModel
    {
        
        readonly string zysFileFiler = "ZYS Bratetor Settings files (*.zys)|*.zys";

        #region SaveConfig


        // These should be private
        private SaveConfigurationFile saveConfigurationFile;
        public SaveFileDialog saveFileDialog;

        private DialogResult saveFileDialogResult;

        ConfigurationProgressPresenter saveConfiguration_Presenter;

        ConfigurationProgressPresenter Initialise_LoadSaveForm(string action, string instruction)
        {
            ConfigurationProgressView configurationProgressView = new ConfigurationProgressView();
            ConfigurationProgressPresenter cppPresenter = new ConfigurationProgressPresenter(configurationProgressView);

            cppPresenter.SetAction(action);
            cppPresenter.SetInstruction(instruction);
            configurationProgressView.Show();

            return cppPresenter;
        }

        public void LaunchSaveConfig(TouchController _touchController, RunMode _runMode = RunMode.Standard)
        {
            //// OPTION 1 - Save Config GROUP BOX
            // based on Samples/csSaveSettings
            Initialise_SaveConfigDialog();
            bool saveConfigPortUsedExclusively = Initialise_SaveConfigFile(_touchController, saveFileDialog);

            // Changing the file name on the save file dialogue does not change the file name within the save configuration file
            // Hence we have to set both these values to the same file name
            if (saveConfigPortUsedExclusively)
                saveFileDialog.FileName = saveConfigurationFile.getFilename();
            saveFileDialogResult = DialogResult.None;
            saveFileDialogResult = saveFileDialog.ShowDialog(GlobalParameters.mainForm.GetWindow());

            if ( (saveFileDialog.FileName != null) && (saveFileDialog.FileName != "") && (saveFileDialogResult != DialogResult.Cancel) && saveConfigPortUsedExclusively)
            {
                saveConfigurationFile.setFilename(saveFileDialog.FileName);
                PerformSaveConfiguration(_touchController, saveFileDialog, _runMode);
            }

            else if (!saveConfigPortUsedExclusively)
            {
                MessageBox.Show("ERROR - Unable to save configuration to file '" + saveFileDialog.FileName + "'");
            }
        }

        // Override that simply takes a string
        public void LaunchSaveConfig(TouchController _touchController, string _saveFileName, RunMode _runMode = RunMode.Standard)
        {
            //// OPTION 1 - Save Config GROUP BOX
            // based on Samples/csSaveSettings
            Initialise_SaveConfigDialog();
            bool saveConfigPortUsedExclusively = Initialise_SaveConfigFile(_touchController, saveFileDialog);

            // Changing the file name on the save file dialogue does not change the file name within the save configuration file
            // Hence we have to set both these values to the same file name
            if (saveConfigPortUsedExclusively)
                saveFileDialog.FileName = saveConfigurationFile.getFilename();

            Console.WriteLine("Attempted File Directory: " + Directory.GetCurrentDirectory() + "\\" + _saveFileName );
            // Check the _saveFileName is good. 
            if ((_saveFileName != "") && (_saveFileName.EndsWith(".zys")) && saveConfigPortUsedExclusively)
            {
                saveConfigurationFile.setFilename(_saveFileName);
                saveFileDialog.FileName = _saveFileName;
            }
            else
            {
                // Error - invalid filename
                saveConfigPortUsedExclusively = false;
            }

            saveFileDialogResult = DialogResult.None;
            // Check conditions are met to save config
            if ((saveFileDialog.FileName != null) && (saveFileDialog.FileName != "") && (saveFileDialogResult != DialogResult.Cancel) && saveConfigPortUsedExclusively)
            {
                PerformSaveConfiguration(_touchController, saveFileDialog, _runMode);
            }
            else if (!saveConfigPortUsedExclusively)
            {
                if (_runMode == RunMode.Standard)
                {
                    MessageBox.Show("ERROR - Unable to save configuration to file '" + saveFileDialog.FileName + "'");
                }
                else
                {
                    Console.WriteLine("ERROR - Unable to save configuration to file '" + saveFileDialog.FileName + "'");
                }
            }
        }

        // Save Dialog
        //

        void Initialise_SaveConfigDialog()
        {
            saveFileDialog = new SaveFileDialog();

            string workingDirectory = Path.GetFullPath(Directory.GetCurrentDirectory());

            // Save File Dialog 
            saveFileDialog.InitialDirectory = workingDirectory;
            saveFileDialog = TrappedDirectory.GetTrappedModeDirectory(saveFileDialog);
            saveFileDialog.Filter = zysFileFiler;
        }

        bool Initialise_SaveConfigFile(TouchController _touchController, SaveFileDialog _saveFileDialog)
        {
            saveConfigurationFile = null;

            if (_touchController != null)
            {
                saveConfigurationFile = new SaveConfigurationFile(ref _touchController);

                // Changing the file name on the save file dialogue does not change the file name within the save configuration file
                // Hence we have to set both these values to the same file name
                if (_saveFileDialog.FileName == null)
                    _saveFileDialog.FileName = saveConfigurationFile.getFilename();    // First time, we use the global configuration filename
            }

            // return true if port available and can save to it
            if (saveConfigurationFile != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        void PerformSaveConfiguration(TouchController _touchController, SaveFileDialog _saveFileDialog, RunMode _runMode = RunMode.Standard)
        {
            string file = _saveFileDialog.FileName;
            int progress = 0;

            if (_runMode == RunMode.Standard)
            {
                // Initialise dialog to say we are saving the configuration file
                saveConfiguration_Presenter = Initialise_LoadSaveForm("Save Configuration", "Saving Settings...");
                
                saveConfigurationFile.saveConfiguration();

                if (GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.DisableForm();
                }

                do
                {
                    if (saveConfiguration_Presenter.GetCancelledState())   // Cancel the save configuration process
                    {
                        if (GlobalParameters.mainForm != null)
                        {
                            GlobalParameters.mainForm.EnableForm();
                        }

                        saveConfiguration_Presenter.ExitForm();

                        saveConfigurationFile.abortSaveConfiguration();
                    }

                    progress = saveConfigurationFile.GetProgress();

                    // For Save Configuration, we dont know if an error occurs upfront, so we control when the dialog closes, the moment the action ends
                    saveConfiguration_Presenter.OnUpdateProgress(progress, false);

                    Application.DoEvents();
                    Thread.Sleep(50);

                } while (progress < 100);

                saveConfiguration_Presenter.DisableCancel(); 
                saveConfiguration_Presenter.OnUpdateProgress(100, true);
                saveConfiguration_Presenter.SetInstruction("Done");
                Application.DoEvents();
                Thread.Sleep(500);

                if (GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.EnableForm();
                }

                saveConfiguration_Presenter.ExitForm();
            }
            else
            {
                // RunMode.Silent

                saveConfigurationFile.saveConfiguration();

                if (GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.DisableForm();
                }

                do
                {
                    progress = saveConfigurationFile.GetProgress();
                    Application.DoEvents();
                    Thread.Sleep(50);

                } while (progress < 100);

                // Let it finish saving
                Application.DoEvents();
                Thread.Sleep(500);

                if (GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.EnableForm();
                }
            }
        }

        #endregion

        /***************************************************************************/
        #region Load Config


        // These should be private
        private LoadConfigurationFile loadConfigurationFile;
        public OpenFileDialog loadFileDialog;

        private DialogResult loadFileDialogResult;

        private RunMode loadRunMode = RunMode.Standard;


        ConfigurationProgressPresenter loadConfiguration_Presenter;

        // Standard Load Configuration
        public void LaunchLoadConfig(TouchController _touchController, RunMode _runMode = RunMode.Standard)
        {
            //// OPTION 2 - Load Config GROUP BOX
            // based on Samples/csLoadSettings
            Initialise_LoadConfigDialog();
            
            loadFileDialogResult = DialogResult.None;
            loadFileDialogResult = loadFileDialog.ShowDialog(GlobalParameters.mainForm.GetWindow());

            if ((loadFileDialog.FileName != null) && (loadFileDialog.FileName != "") && (loadFileDialogResult != DialogResult.Cancel))
            {
                PerformLoadConfiguration(_touchController, loadFileDialog, _runMode);
            }
        }

        // Override to simply take a string for silent load script
        public void LaunchLoadConfig(TouchController _touchController, string _fileToLoad, RunMode _runMode = RunMode.Standard)
        {
            Initialise_LoadConfigDialog();
            loadFileDialogResult = DialogResult.None;

            if (File.Exists(_fileToLoad))
            {
                loadFileDialog.FileName = _fileToLoad;
            }
            else if (_runMode == RunMode.Silent)
            {
                // We are performing a silent load with an invalid file to load
                // Simulate EXIT to abort load script
                loadFileDialogResult = DialogResult.Cancel;
            }

            if ((loadFileDialog.FileName != null) && (loadFileDialog.FileName != "") && (loadFileDialogResult != DialogResult.Cancel))
            {
                PerformLoadConfiguration(_touchController, loadFileDialog, _runMode);
            }
            else
            {
                if (_runMode == RunMode.Standard)
                {
                    MessageBox.Show("ERROR - Unable find configuration file '" + loadFileDialog.FileName + "'");
                }
                else
                {
                    Console.WriteLine("ERROR - Unable to find configuration file '" + loadFileDialog.FileName + "'");
                }
            }
        }

        // Load Dialog
        //

        void Initialise_LoadConfigDialog()
        {
            loadFileDialog = new OpenFileDialog();
 
            string workingDirectory = Path.GetFullPath(Directory.GetCurrentDirectory());

            // Load File Dialog 
            loadFileDialog.InitialDirectory = workingDirectory;
            loadFileDialog = TrappedDirectory.GetTrappedModeDirectory(loadFileDialog);
            loadFileDialog.Filter = zysFileFiler;
        }

        bool Initialise_LoadConfigFile(TouchController _touchController, OpenFileDialog _loadFileDialog)
        {
            loadConfigurationFile = null;
            // Parse a File (twice) - once by the TouchController class and a second to process for character controllers
            if (_touchController != null)
            {
                loadConfigurationFile = new LoadConfigurationFile(_loadFileDialog.FileName, ref _touchController);
            }

            // return true if port available and can save to it
            if (loadConfigurationFile == null)
            {
                return false;
            }

            // File exists and we are connected to a controller - read file and proceed to check the file
            loadConfigurationFile.readFile();
            string checkFileMsg = loadConfigurationFile.fileChecks();

            if (checkFileMsg == "")
            {
                // File is fine.
                return true;
            }
            else
            {
                // File isn't okay.
                if (loadRunMode == RunMode.Standard)
                {
                    MessageBox.Show(checkFileMsg, "Load Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    Console.WriteLine("Load Configuration Error: " + checkFileMsg);
                }
                return false;
            }
        }

        void PerformLoadConfiguration(TouchController _touchController, OpenFileDialog _loadFileDialog, RunMode _runMode = RunMode.Standard)
        {
            int progress = 0;

            loadRunMode = _runMode;
            // Check Port exists & we can check the file
            if (Initialise_LoadConfigFile(_touchController, _loadFileDialog))
            {
                // And Go....

                if (_runMode == RunMode.Standard)
                {
                    // Initialise dialog to say we are loading the settings file
                    loadConfiguration_Presenter = Initialise_LoadSaveForm("Load Configuration", "Loading Settings...");

                    // Send the load command to the controller thread
                    loadConfigurationFile.LoadConfiguration(LoadConfigurationFile.LoadState.GUI);

                    if (GlobalParameters.mainForm != null)
                    { 
                        GlobalParameters.mainForm.DisableForm();
                    }
 
                    // update the progress bar until the thread is finished
                    do
                    {
                        loadConfiguration_Presenter.SetInstruction(loadConfigurationFile.GetCurrentTask());

                        progress = loadConfigurationFile.GetProgress();

                        if (loadConfiguration_Presenter.GetCancelledState())   // Cancel the load configuration process
                        {
                            loadConfigurationFile.CancelLoadConfiguration();

                            // Okay, so in this instance WE (the GUI) have requested the abort,
                            // we dont expect the thread to return a PROGRESS=255 to tell us an error has occurred
                            // so we will assume it's been cancelled, (and make sure the OK/CANCEL Form is closed
                            // [THis happens later in the code if THREAD returns OK]
                        }

                        if (loadConfigurationFile.LoadFailed) { 
                            loadConfiguration_Presenter.DisableCancel();
                        }
                        
                        if (progress == 255)
                        {
                            // We trust this dialog handled the error messages on load
                            break;
                        }
                        loadConfiguration_Presenter.OnUpdateProgress(progress, false);

                        Application.DoEvents();
                        Thread.Sleep(50);

                    } while (progress < 100);

                    if (GlobalParameters.mainForm != null)
                    {
                        // Send the load touch measurements command to the multisensor thread
                        if (MVPContainer.MultiSensor_Presenter != null)
                        {
                            MVPContainer.MultiSensor_Presenter.ForceUpdateMultiSensorController(_touchController);
                        }
                        GlobalParameters.mainForm.EnableForm();
                    }

                    loadConfiguration_Presenter.ExitForm();

                    // Allow the GUI to close open forms, and redraw
                    // otherwise we start showing program flow in forms.
                    Thread.Sleep(500);
                    if (GlobalParameters.mainForm != null)
                    {
                        GlobalParameters.mainForm.UpdateGUI();
                        Thread.Sleep(300);
                    }
                }
                else // RunMode.Silent or Recovery
                {
                    // Command Thread to start loading.
                    loadConfigurationFile.LoadConfiguration(LoadConfigurationFile.LoadState.GUI_SILENT);

                    // Close Main GUI.
                    if (GlobalParameters.mainForm != null)
                    {
                        GlobalParameters.mainForm.DisableForm();
                    }

                    // update the progress bar until the thread is finished
                    do
                    {
                        progress = loadConfigurationFile.GetProgress();

                        if (progress == 255)
                        {
                            // We beleive the abort was reasonable, and silent
                            break;
                        }

                        Application.DoEvents();
                        Thread.Sleep(50);

                    } while (progress < 100);

                    // NEW - if we are silently loading, but we hit an error, report the error
                    if (progress == 255) // error code

                        Console.WriteLine("SelsaRex ERROR: Load of Configuration File aborted.\nConfig Parameter index " + loadConfigurationFile.GetLoadFailedIndex() +
                             " (0x" + loadConfigurationFile.GetLoadFailedIndex().ToString("X2") + ") could not be set to the value " + loadConfigurationFile.GetLoadFailedValue() + " (0x" + loadConfigurationFile.GetLoadFailedValue().ToString("X2") + ").");


                    // Bring Main GUI Back
                    if (GlobalParameters.mainForm != null)
                    {
                        // Send the load touch measurements command to the multisensor thread
                        if (MVPContainer.MultiSensor_Presenter != null)
                        {
                            MVPContainer.MultiSensor_Presenter.ForceUpdateMultiSensorController(_touchController);
                        }
                        GlobalParameters.mainForm.EnableForm();
                    }
                    
                    // Add some wait time to see result in recovery mode
                    Thread.Sleep(500);

                    if (GlobalParameters.mainForm != null)
                    {
                        GlobalParameters.mainForm.UpdateGUI();
                        Thread.Sleep(300);
                    }
                }
            }
        }
        #endregion
    }
}
