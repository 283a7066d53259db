namespace ZXY200_Config_Tool
{
    partial class InstallWizardForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.finished_Label = new System.Windows.Forms.Label();
            this.labelTest9_Result = new System.Windows.Forms.Label();
            this.labelTest9_Pass = new System.Windows.Forms.Label();
            this.labelTest9_Name = new System.Windows.Forms.Label();
            this.labelTest8_Result = new System.Windows.Forms.Label();
            this.labelTest8_Pass = new System.Windows.Forms.Label();
            this.labelTest8_Name = new System.Windows.Forms.Label();
            this.labelTest7_Result = new System.Windows.Forms.Label();
            this.labelTest7_Pass = new System.Windows.Forms.Label();
            this.labelTest7_Name = new System.Windows.Forms.Label();
            this.labelTest6_Result = new System.Windows.Forms.Label();
            this.labelTest6_Pass = new System.Windows.Forms.Label();
            this.labelTest6_Name = new System.Windows.Forms.Label();
            this.labelTest5_Result = new System.Windows.Forms.Label();
            this.labelTest5_Pass = new System.Windows.Forms.Label();
            this.labelTest5_Name = new System.Windows.Forms.Label();
            this.labelTest4_Result = new System.Windows.Forms.Label();
            this.labelTest4_Pass = new System.Windows.Forms.Label();
            this.labelTest4_Name = new System.Windows.Forms.Label();
            this.labelTest3_Result = new System.Windows.Forms.Label();
            this.labelTest3_Pass = new System.Windows.Forms.Label();
            this.labelTest3_Name = new System.Windows.Forms.Label();
            this.labelTest2_Result = new System.Windows.Forms.Label();
            this.labelTest2_Pass = new System.Windows.Forms.Label();
            this.labelTest2_Name = new System.Windows.Forms.Label();
            this.labelTest1_Result = new System.Windows.Forms.Label();
            this.labelTest1_Pass = new System.Windows.Forms.Label();
            this.labelTest1_Name = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timer_ExitStateMachineTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.finished_Label);
            this.panel1.Controls.Add(this.labelTest9_Result);
            this.panel1.Controls.Add(this.labelTest9_Pass);
            this.panel1.Controls.Add(this.labelTest9_Name);
            this.panel1.Controls.Add(this.labelTest8_Result);
            this.panel1.Controls.Add(this.labelTest8_Pass);
            this.panel1.Controls.Add(this.labelTest8_Name);
            this.panel1.Controls.Add(this.labelTest7_Result);
            this.panel1.Controls.Add(this.labelTest7_Pass);
            this.panel1.Controls.Add(this.labelTest7_Name);
            this.panel1.Controls.Add(this.labelTest6_Result);
            this.panel1.Controls.Add(this.labelTest6_Pass);
            this.panel1.Controls.Add(this.labelTest6_Name);
            this.panel1.Controls.Add(this.labelTest5_Result);
            this.panel1.Controls.Add(this.labelTest5_Pass);
            this.panel1.Controls.Add(this.labelTest5_Name);
            this.panel1.Controls.Add(this.labelTest4_Result);
            this.panel1.Controls.Add(this.labelTest4_Pass);
            this.panel1.Controls.Add(this.labelTest4_Name);
            this.panel1.Controls.Add(this.labelTest3_Result);
            this.panel1.Controls.Add(this.labelTest3_Pass);
            this.panel1.Controls.Add(this.labelTest3_Name);
            this.panel1.Controls.Add(this.labelTest2_Result);
            this.panel1.Controls.Add(this.labelTest2_Pass);
            this.panel1.Controls.Add(this.labelTest2_Name);
            this.panel1.Controls.Add(this.labelTest1_Result);
            this.panel1.Controls.Add(this.labelTest1_Pass);
            this.panel1.Controls.Add(this.labelTest1_Name);
            this.panel1.Controls.Add(this.label1);
            this.panel1.ForeColor = System.Drawing.Color.Blue;
            this.panel1.Location = new System.Drawing.Point(48, 15);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(933, 578);
            this.panel1.TabIndex = 0;
            // 
            // finished_Label
            // 
            this.finished_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.finished_Label.Location = new System.Drawing.Point(132, 553);
            this.finished_Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.finished_Label.Name = "finished_Label";
            this.finished_Label.Size = new System.Drawing.Size(667, 25);
            this.finished_Label.TabIndex = 103;
            this.finished_Label.Text = "allDone";
            this.finished_Label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelTest9_Result
            // 
            this.labelTest9_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest9_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest9_Result.Location = new System.Drawing.Point(361, 482);
            this.labelTest9_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest9_Result.MaximumSize = new System.Drawing.Size(507, 64);
            this.labelTest9_Result.Name = "labelTest9_Result";
            this.labelTest9_Result.Size = new System.Drawing.Size(507, 64);
            this.labelTest9_Result.TabIndex = 102;
            this.labelTest9_Result.Text = "No result";
            // 
            // labelTest9_Pass
            // 
            this.labelTest9_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest9_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest9_Pass.Location = new System.Drawing.Point(207, 482);
            this.labelTest9_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest9_Pass.Name = "labelTest9_Pass";
            this.labelTest9_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest9_Pass.TabIndex = 100;
            this.labelTest9_Pass.Text = "PASS";
            // 
            // labelTest9_Name
            // 
            this.labelTest9_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest9_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest9_Name.Location = new System.Drawing.Point(7, 482);
            this.labelTest9_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest9_Name.Name = "labelTest9_Name";
            this.labelTest9_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest9_Name.TabIndex = 99;
            this.labelTest9_Name.Text = "Sensor Integrity";
            // 
            // labelTest8_Result
            // 
            this.labelTest8_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest8_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest8_Result.Location = new System.Drawing.Point(361, 420);
            this.labelTest8_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest8_Result.MaximumSize = new System.Drawing.Size(507, 62);
            this.labelTest8_Result.Name = "labelTest8_Result";
            this.labelTest8_Result.Size = new System.Drawing.Size(507, 62);
            this.labelTest8_Result.TabIndex = 98;
            this.labelTest8_Result.Text = "No result";
            // 
            // labelTest8_Pass
            // 
            this.labelTest8_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest8_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest8_Pass.Location = new System.Drawing.Point(207, 418);
            this.labelTest8_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest8_Pass.Name = "labelTest8_Pass";
            this.labelTest8_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest8_Pass.TabIndex = 96;
            this.labelTest8_Pass.Text = "PASS";
            // 
            // labelTest8_Name
            // 
            this.labelTest8_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest8_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest8_Name.Location = new System.Drawing.Point(7, 418);
            this.labelTest8_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest8_Name.Name = "labelTest8_Name";
            this.labelTest8_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest8_Name.TabIndex = 95;
            this.labelTest8_Name.Text = "Sensor Integrity";
            // 
            // labelTest7_Result
            // 
            this.labelTest7_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest7_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest7_Result.Location = new System.Drawing.Point(361, 368);
            this.labelTest7_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest7_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest7_Result.Name = "labelTest7_Result";
            this.labelTest7_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest7_Result.TabIndex = 94;
            this.labelTest7_Result.Text = "No result";
            // 
            // labelTest7_Pass
            // 
            this.labelTest7_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest7_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest7_Pass.Location = new System.Drawing.Point(207, 368);
            this.labelTest7_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest7_Pass.Name = "labelTest7_Pass";
            this.labelTest7_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest7_Pass.TabIndex = 92;
            this.labelTest7_Pass.Text = "PASS";
            // 
            // labelTest7_Name
            // 
            this.labelTest7_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest7_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest7_Name.Location = new System.Drawing.Point(4, 368);
            this.labelTest7_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest7_Name.Name = "labelTest7_Name";
            this.labelTest7_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest7_Name.TabIndex = 91;
            this.labelTest7_Name.Text = "Sensor Integrity";
            // 
            // labelTest6_Result
            // 
            this.labelTest6_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest6_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest6_Result.Location = new System.Drawing.Point(361, 318);
            this.labelTest6_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest6_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest6_Result.Name = "labelTest6_Result";
            this.labelTest6_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest6_Result.TabIndex = 90;
            this.labelTest6_Result.Text = "No result";
            // 
            // labelTest6_Pass
            // 
            this.labelTest6_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest6_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest6_Pass.Location = new System.Drawing.Point(207, 318);
            this.labelTest6_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest6_Pass.Name = "labelTest6_Pass";
            this.labelTest6_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest6_Pass.TabIndex = 88;
            this.labelTest6_Pass.Text = "PASS";
            // 
            // labelTest6_Name
            // 
            this.labelTest6_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest6_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest6_Name.Location = new System.Drawing.Point(4, 318);
            this.labelTest6_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest6_Name.Name = "labelTest6_Name";
            this.labelTest6_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest6_Name.TabIndex = 87;
            this.labelTest6_Name.Text = "Sensor Integrity";
            // 
            // labelTest5_Result
            // 
            this.labelTest5_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest5_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest5_Result.Location = new System.Drawing.Point(361, 266);
            this.labelTest5_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest5_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest5_Result.Name = "labelTest5_Result";
            this.labelTest5_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest5_Result.TabIndex = 86;
            this.labelTest5_Result.Text = "No result";
            // 
            // labelTest5_Pass
            // 
            this.labelTest5_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest5_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest5_Pass.Location = new System.Drawing.Point(207, 266);
            this.labelTest5_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest5_Pass.Name = "labelTest5_Pass";
            this.labelTest5_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest5_Pass.TabIndex = 84;
            this.labelTest5_Pass.Text = "PASS";
            // 
            // labelTest5_Name
            // 
            this.labelTest5_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest5_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest5_Name.Location = new System.Drawing.Point(4, 266);
            this.labelTest5_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest5_Name.Name = "labelTest5_Name";
            this.labelTest5_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest5_Name.TabIndex = 83;
            this.labelTest5_Name.Text = "Sensor Integrity";
            // 
            // labelTest4_Result
            // 
            this.labelTest4_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest4_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest4_Result.Location = new System.Drawing.Point(361, 215);
            this.labelTest4_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest4_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest4_Result.Name = "labelTest4_Result";
            this.labelTest4_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest4_Result.TabIndex = 82;
            this.labelTest4_Result.Text = "No result";
            // 
            // labelTest4_Pass
            // 
            this.labelTest4_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest4_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest4_Pass.Location = new System.Drawing.Point(207, 215);
            this.labelTest4_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest4_Pass.Name = "labelTest4_Pass";
            this.labelTest4_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest4_Pass.TabIndex = 80;
            this.labelTest4_Pass.Text = "PASS";
            // 
            // labelTest4_Name
            // 
            this.labelTest4_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest4_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest4_Name.Location = new System.Drawing.Point(4, 215);
            this.labelTest4_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest4_Name.Name = "labelTest4_Name";
            this.labelTest4_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest4_Name.TabIndex = 79;
            this.labelTest4_Name.Text = "Sensor Integrity";
            // 
            // labelTest3_Result
            // 
            this.labelTest3_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest3_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest3_Result.Location = new System.Drawing.Point(361, 150);
            this.labelTest3_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest3_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest3_Result.Name = "labelTest3_Result";
            this.labelTest3_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest3_Result.TabIndex = 78;
            this.labelTest3_Result.Text = "No result";
            // 
            // labelTest3_Pass
            // 
            this.labelTest3_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest3_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest3_Pass.Location = new System.Drawing.Point(207, 150);
            this.labelTest3_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest3_Pass.Name = "labelTest3_Pass";
            this.labelTest3_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest3_Pass.TabIndex = 76;
            this.labelTest3_Pass.Text = "WARNING";
            // 
            // labelTest3_Name
            // 
            this.labelTest3_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest3_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest3_Name.Location = new System.Drawing.Point(4, 150);
            this.labelTest3_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest3_Name.Name = "labelTest3_Name";
            this.labelTest3_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest3_Name.TabIndex = 75;
            this.labelTest3_Name.Text = "Sensor Integrity";
            // 
            // labelTest2_Result
            // 
            this.labelTest2_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest2_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest2_Result.Location = new System.Drawing.Point(361, 101);
            this.labelTest2_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest2_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest2_Result.Name = "labelTest2_Result";
            this.labelTest2_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest2_Result.TabIndex = 74;
            this.labelTest2_Result.Text = "No result";
            // 
            // labelTest2_Pass
            // 
            this.labelTest2_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest2_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest2_Pass.Location = new System.Drawing.Point(207, 101);
            this.labelTest2_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest2_Pass.Name = "labelTest2_Pass";
            this.labelTest2_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest2_Pass.TabIndex = 72;
            this.labelTest2_Pass.Text = "PASS";
            // 
            // labelTest2_Name
            // 
            this.labelTest2_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest2_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest2_Name.Location = new System.Drawing.Point(4, 101);
            this.labelTest2_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest2_Name.Name = "labelTest2_Name";
            this.labelTest2_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest2_Name.TabIndex = 71;
            this.labelTest2_Name.Text = "Sensor Integrity";
            // 
            // labelTest1_Result
            // 
            this.labelTest1_Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest1_Result.ForeColor = System.Drawing.Color.Blue;
            this.labelTest1_Result.Location = new System.Drawing.Point(361, 52);
            this.labelTest1_Result.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest1_Result.MaximumSize = new System.Drawing.Size(507, 49);
            this.labelTest1_Result.Name = "labelTest1_Result";
            this.labelTest1_Result.Size = new System.Drawing.Size(507, 49);
            this.labelTest1_Result.TabIndex = 70;
            this.labelTest1_Result.Text = "No result";
            // 
            // labelTest1_Pass
            // 
            this.labelTest1_Pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest1_Pass.ForeColor = System.Drawing.Color.Green;
            this.labelTest1_Pass.Location = new System.Drawing.Point(207, 52);
            this.labelTest1_Pass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest1_Pass.Name = "labelTest1_Pass";
            this.labelTest1_Pass.Size = new System.Drawing.Size(127, 22);
            this.labelTest1_Pass.TabIndex = 64;
            this.labelTest1_Pass.Text = "PASS";
            // 
            // labelTest1_Name
            // 
            this.labelTest1_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTest1_Name.ForeColor = System.Drawing.Color.Blue;
            this.labelTest1_Name.Location = new System.Drawing.Point(4, 52);
            this.labelTest1_Name.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTest1_Name.Name = "labelTest1_Name";
            this.labelTest1_Name.Size = new System.Drawing.Size(176, 39);
            this.labelTest1_Name.TabIndex = 63;
            this.labelTest1_Name.Text = "Sensor Integrity";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(916, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "Integration Tests in progress...  *DO NOT TOUCH THE SENSOR*";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // InstallWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1309, 588);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "InstallWizardForm";
            this.Text = "InstallWizardForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InstallWizardForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelTest1_Result;
        private System.Windows.Forms.Label labelTest1_Pass;
        private System.Windows.Forms.Label labelTest1_Name;
        private System.Windows.Forms.Label labelTest9_Result;
        private System.Windows.Forms.Label labelTest9_Pass;
        private System.Windows.Forms.Label labelTest9_Name;
        private System.Windows.Forms.Label labelTest8_Result;
        private System.Windows.Forms.Label labelTest8_Pass;
        private System.Windows.Forms.Label labelTest8_Name;
        private System.Windows.Forms.Label labelTest7_Result;
        private System.Windows.Forms.Label labelTest7_Pass;
        private System.Windows.Forms.Label labelTest7_Name;
        private System.Windows.Forms.Label labelTest6_Result;
        private System.Windows.Forms.Label labelTest6_Pass;
        private System.Windows.Forms.Label labelTest6_Name;
        private System.Windows.Forms.Label labelTest5_Result;
        private System.Windows.Forms.Label labelTest5_Pass;
        private System.Windows.Forms.Label labelTest5_Name;
        private System.Windows.Forms.Label labelTest4_Result;
        private System.Windows.Forms.Label labelTest4_Pass;
        private System.Windows.Forms.Label labelTest4_Name;
        private System.Windows.Forms.Label labelTest3_Result;
        private System.Windows.Forms.Label labelTest3_Pass;
        private System.Windows.Forms.Label labelTest3_Name;
        private System.Windows.Forms.Label labelTest2_Result;
        private System.Windows.Forms.Label labelTest2_Pass;
        private System.Windows.Forms.Label labelTest2_Name;
        private System.Windows.Forms.Label finished_Label;
        private System.Windows.Forms.Timer timer_ExitStateMachineTimer;
    }
}
