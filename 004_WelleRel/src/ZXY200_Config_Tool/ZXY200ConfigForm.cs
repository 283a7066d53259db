using System;
using System.Windows.Forms;
using Bratetor.Comms;

namespace ZXY200_Config_Tool
{
    /// <summary>
    /// The tool's main window: connects to the ZXY200 and opens guided setup, the install wizard,
    /// the large raw-data view and the save / load of .zys files. The helper forms have no polling
    /// timers of their own, so this form's timer drives them.
    /// </summary>
    public partial class ZXY200ConfigForm : Form
    {
        private ZXYController TouchController;

        private GuidedSetupForm guidedSetupForm;
        private InstallWizardForm installWizardForm;
        private LargeRawDataForm largeRawDataForm;
        private CellDisplay cellDisplay;
        private ushort[,] rawDataBuffer = new ushort[48, 80];

        private LoadSaveForm loadSaveForm;
        private SaveConfigurationFile saveConfigurationFile;
        private LoadConfigurationFile loadConfigurationFile;

        private int tickCount;

        public ZXY200ConfigForm(string port)
        {
            InitializeComponent();

            TouchController = new ZXY200(port);
            if (TouchController.Connect() == CommunicationsPort.CommsPortMode.Application && TouchController.GetVersionInfo() != null)
            {
                label_Status.Text = "Connected: ZXY200, firmware " + TouchController.GetVersionStringId(0x01)
                    + ", controller ID " + TouchController.CommsPort.uniqueCPU_Id;
            }
            else
            {
                label_Status.Text = "No ZXY200 found on " + port;
                foreach (Control c in Controls) { if (c is Button) c.Enabled = false; }
            }
        }

        private void button_GuidedSetup_Click(object sender, EventArgs e)
        {
            guidedSetupForm = new GuidedSetupForm(TouchController);
            guidedSetupForm.Show();
        }

        private void button_InstallWizard_Click(object sender, EventArgs e)
        {
            installWizardForm = new InstallWizardForm(TouchController);
            installWizardForm.Show();
        }

        private void button_TestSensor_Click(object sender, EventArgs e)
        {
            largeRawDataForm = new LargeRawDataForm();
            cellDisplay = new CellDisplay();
            cellDisplay.Name = "cellDisplayControl";
            cellDisplay.SetDataBuffer(ref rawDataBuffer);
            largeRawDataForm.Controls["panel_TestSensor"].Controls.Add(cellDisplay);
            largeRawDataForm.FormClosed += (s, a) => { TouchController.RawDataBufferEvent -= TouchController_RawDataBuffer; TouchController.SetRawMode(false); };
            TouchController.RawDataBufferEvent += TouchController_RawDataBuffer;
            TouchController.SetRawMode(true);
            largeRawDataForm.Show();
        }

        /// <summary>
        /// A raw-data report: [column][row][count][cells...], the cells running down the column
        /// from (column, row). 255, 255 marks a report to discard.
        /// </summary>
        private void TouchController_RawDataBuffer(object sender, RawDataBufferEventArgs e)
        {
            byte[] data = e.DataBuffer.DataBuffer;
            if (data.Length < 3 || (data[0] == 255 && data[1] == 255))
                return;

            int column = data[0] % 80, row = data[1] % 48;
            lock (rawDataBuffer)
            {
                for (int i = 3; i < data[2] + 3 && i < data.Length; i++)
                {
                    rawDataBuffer[row, column] = data[i];
                    if (++row >= 48) { row = 0; column = (column + 1) % 80; }
                }
            }
        }

        private void button_SaveSettings_Click(object sender, EventArgs e)
        {
            SaveConfigurationFile scf = new SaveConfigurationFile(ref TouchController);
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "ZXY settings (*.zys)|*.zys";
            dialog.FileName = scf.getFilename();
            if (dialog.ShowDialog() == DialogResult.OK)
                SaveSettings(scf, dialog.FileName);
        }

        internal void SaveSettings(SaveConfigurationFile scf, string filename)
        {
            scf.setFilename(filename);
            saveConfigurationFile = scf;
            ShowLoadSaveForm("Saving Settings...");
            scf.saveConfiguration();
        }

        private void button_LoadSettings_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "ZXY settings (*.zys)|*.zys";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string errorMessage = LoadSettings(dialog.FileName);
                if (errorMessage != "")
                    MessageBox.Show(errorMessage, "Load Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Checks the file and, if it passes, starts writing its settings; returns the reason a file is refused, else "".
        /// </summary>
        internal string LoadSettings(string filename)
        {
            LoadConfigurationFile lcf = new LoadConfigurationFile(filename, ref TouchController);
            string errorMessage = lcf.readFile();
            if (errorMessage == "")
            {
                loadConfigurationFile = lcf;
                ShowLoadSaveForm("Loading Settings...");
                lcf.loadConfiguration();
            }
            return errorMessage;
        }

        private void ShowLoadSaveForm(string text)
        {
            loadSaveForm = new LoadSaveForm();
            loadSaveForm.label1.Text = text;
            loadSaveForm.Show(this);
        }

        /// <summary>
        /// Every 100 ms: touch samples for guided setup, the load / save progress, the raw-data
        /// view; every second: the guided setup and install check state machines.
        /// </summary>
        private void timer_Main_Tick(object sender, EventArgs e)
        {
            bool oneSecond = (++tickCount % 10) == 0;

            if (guidedSetupForm != null && !guidedSetupForm.IsDisposed)
            {
                try
                {
                    guidedSetupForm.sampleTouchData();
                    if (oneSecond)
                        guidedSetupForm.checkState();
                }
                catch (Exception)
                {
                    // No reply from the controller (a null parameter) or a lost link.
                    guidedSetupForm.commsError();
                }
            }

            if (oneSecond && installWizardForm != null && !installWizardForm.IsDisposed && installWizardForm.Visible)
                installWizardForm.iterateInstallChecks();

            if (largeRawDataForm != null && !largeRawDataForm.IsDisposed)
                cellDisplay.Invalidate();

            if (loadSaveForm != null)
            {
                int progress = saveConfigurationFile != null ? saveConfigurationFile.getProgress() : loadConfigurationFile.getProgress();
                loadSaveForm.progressBar_configLoadSave.Value = Math.Min(progress, 100);
                if (loadSaveForm.cancelled)
                {
                    if (saveConfigurationFile != null) saveConfigurationFile.abortSaveConfiguration();
                    else loadConfigurationFile.abortLoadConfiguration();
                }
                if (progress >= 100 || loadSaveForm.cancelled)
                {
                    loadSaveForm.Close();
                    loadSaveForm = null;
                    saveConfigurationFile = null;
                    loadConfigurationFile = null;
                }
            }
        }

        private void ZXY200ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer_Main.Enabled = false;
            TouchController.Disconnect();
        }
    }
}
