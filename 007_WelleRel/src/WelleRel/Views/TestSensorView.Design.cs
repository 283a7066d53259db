/*
 * Lays out the sensor-test page as a fixed 762 by 447 control with a warning text loaded from
 * resources, a bold red heading label and a test button that starts disabled. The presenter,
 * scrolling, the warning text and the button are exposed as properties so the presenter can drive
 * the page, while clicks go through the handler in the other partial file.
 */
namespace WelleRel.Views
{
    partial class TestSensorView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestSensorView));
            this.button_TestSensor = new System.Windows.Forms.Button();
            this.label_TestSensor_Warning1 = new System.Windows.Forms.Label();
            this.label_TestSensor_Warning2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_TestSensor
            // 
            this.button_TestSensor.Enabled = false;
            this.button_TestSensor.Location = new System.Drawing.Point(282, 250);
            this.button_TestSensor.Margin = new System.Windows.Forms.Padding(0);
            this.button_TestSensor.MaximumSize = new System.Drawing.Size(200, 50);
            this.button_TestSensor.MinimumSize = new System.Drawing.Size(115, 50);
            this.button_TestSensor.Name = "button_TestSensor";
            this.button_TestSensor.Size = new System.Drawing.Size(200, 50);
            this.button_TestSensor.TabIndex = 26;
            this.button_TestSensor.Text = "Test Sensor";
            this.button_TestSensor.UseVisualStyleBackColor = true;
            this.button_TestSensor.Click += new System.EventHandler(this.button_TestSensor_Click);
            // 
            // label_TestSensor_Warning1
            // 
            this.label_TestSensor_Warning1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.label_TestSensor_Warning1.Location = new System.Drawing.Point(167, 75);
            this.label_TestSensor_Warning1.Margin = new System.Windows.Forms.Padding(0);
            this.label_TestSensor_Warning1.MaximumSize = new System.Drawing.Size(430, 154);
            this.label_TestSensor_Warning1.MinimumSize = new System.Drawing.Size(430, 154);
            this.label_TestSensor_Warning1.Name = "label_TestSensor_Warning1";
            this.label_TestSensor_Warning1.Size = new System.Drawing.Size(430, 154);
            this.label_TestSensor_Warning1.TabIndex = 27;
            this.label_TestSensor_Warning1.Text = resources.GetString("label_TestSensor_Warning1.Text");
            this.label_TestSensor_Warning1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_TestSensor_Warning2
            // 
            this.label_TestSensor_Warning2.BackColor = System.Drawing.Color.Transparent;
            this.label_TestSensor_Warning2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.label_TestSensor_Warning2.ForeColor = System.Drawing.Color.Red;
            this.label_TestSensor_Warning2.Location = new System.Drawing.Point(167, 135);
            this.label_TestSensor_Warning2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.label_TestSensor_Warning2.MaximumSize = new System.Drawing.Size(94, 18);
            this.label_TestSensor_Warning2.MinimumSize = new System.Drawing.Size(94, 18);
            this.label_TestSensor_Warning2.Name = "label_TestSensor_Warning2";
            this.label_TestSensor_Warning2.Size = new System.Drawing.Size(94, 18);
            this.label_TestSensor_Warning2.TabIndex = 28;
            this.label_TestSensor_Warning2.Text = "WARNING:";
            // 
            // TestSensorView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.label_TestSensor_Warning2);
            this.Controls.Add(this.label_TestSensor_Warning1);
            this.Controls.Add(this.button_TestSensor);
            this.MaximumSize = new System.Drawing.Size(762, 447);
            this.MinimumSize = new System.Drawing.Size(762, 447);
            this.Name = "TestSensorView";
            this.Size = new System.Drawing.Size(762, 447);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Must be assigned before the button is enabled, because the click handler calls it with
        /// no null check.
        /// </summary>
        public WelleRel.Presenters.TestSensorPresenter Presenter { get; set; }
        public bool PageAutoScroll { set { this.AutoScroll = value; } }

        /// <summary>
        /// Reads or replaces only the resource-loaded text of the first label; the red heading
        /// label keeps its fixed text.
        /// </summary>
        public string Warning
        {
            get { return label_TestSensor_Warning1.Text; }
            set { label_TestSensor_Warning1.Text = value; }
        }

        /// <summary>
        /// Lets the presenter enable the button, which starts disabled.
        /// </summary>
        public System.Windows.Forms.Button TestSensor_Button { get { return button_TestSensor; } }

        private System.Windows.Forms.Label label_TestSensor_Warning1;
        private System.Windows.Forms.Label label_TestSensor_Warning2;
        public System.Windows.Forms.Button button_TestSensor;
    }
}
