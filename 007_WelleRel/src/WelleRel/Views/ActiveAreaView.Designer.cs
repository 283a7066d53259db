namespace WelleRel.Views {
    partial class ActiveAreaView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            this.label_P2_Y = new System.Windows.Forms.Label();
            this.label_P2_X = new System.Windows.Forms.Label();
            this.label_P1_Y = new System.Windows.Forms.Label();
            this.label_P1_X = new System.Windows.Forms.Label();
            this.numericUpDown_ActiveArea_BR_Y = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_ActiveArea_BR_X = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_ActiveArea_TL_Y = new System.Windows.Forms.NumericUpDown();
            this.label_ActiveArea_Instruction = new System.Windows.Forms.Label();
            this.listBox_ActiveArea = new System.Windows.Forms.ListBox();
            this.numericUpDown_ActiveArea_TL_X = new System.Windows.Forms.NumericUpDown();
            this.panel_ActiveArea_Bezel_Outer = new System.Windows.Forms.Panel();
            this.panel_ActiveArea_Bezel_Inner = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_X)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_X)).BeginInit();
            this.panel_ActiveArea_Bezel_Outer.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_P2_Y
            // 
            this.label_P2_Y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P2_Y.Location = new System.Drawing.Point(663, 358);
            this.label_P2_Y.Name = "label_P2_Y";
            this.label_P2_Y.Size = new System.Drawing.Size(70, 29);
            this.label_P2_Y.TabIndex = 25;
            this.label_P2_Y.Text = "P2.Y";
            this.label_P2_Y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_P2_X
            // 
            this.label_P2_X.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P2_X.Location = new System.Drawing.Point(553, 358);
            this.label_P2_X.Name = "label_P2_X";
            this.label_P2_X.Size = new System.Drawing.Size(70, 29);
            this.label_P2_X.TabIndex = 24;
            this.label_P2_X.Text = "P2.X";
            this.label_P2_X.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_P1_Y
            // 
            this.label_P1_Y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P1_Y.Location = new System.Drawing.Point(323, 358);
            this.label_P1_Y.Name = "label_P1_Y";
            this.label_P1_Y.Size = new System.Drawing.Size(70, 29);
            this.label_P1_Y.TabIndex = 23;
            this.label_P1_Y.Text = "P1.Y";
            this.label_P1_Y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_P1_X
            // 
            this.label_P1_X.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_P1_X.Location = new System.Drawing.Point(213, 358);
            this.label_P1_X.Name = "label_P1_X";
            this.label_P1_X.Size = new System.Drawing.Size(70, 29);
            this.label_P1_X.TabIndex = 22;
            this.label_P1_X.Text = "P1.X";
            this.label_P1_X.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericUpDown_ActiveArea_BR_Y
            // 
            this.numericUpDown_ActiveArea_BR_Y.Location = new System.Drawing.Point(663, 386);
            this.numericUpDown_ActiveArea_BR_Y.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_Y.Name = "numericUpDown_ActiveArea_BR_Y";
            this.numericUpDown_ActiveArea_BR_Y.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown_ActiveArea_BR_Y.TabIndex = 20;
            this.numericUpDown_ActiveArea_BR_Y.Value = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_Y.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_BR_Y_ValueChanged);
            // 
            // numericUpDown_ActiveArea_BR_X
            // 
            this.numericUpDown_ActiveArea_BR_X.Location = new System.Drawing.Point(553, 386);
            this.numericUpDown_ActiveArea_BR_X.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_X.Name = "numericUpDown_ActiveArea_BR_X";
            this.numericUpDown_ActiveArea_BR_X.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown_ActiveArea_BR_X.TabIndex = 19;
            this.numericUpDown_ActiveArea_BR_X.Value = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_BR_X.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_BR_X_ValueChanged);
            // 
            // numericUpDown_ActiveArea_TL_Y
            // 
            this.numericUpDown_ActiveArea_TL_Y.Location = new System.Drawing.Point(323, 386);
            this.numericUpDown_ActiveArea_TL_Y.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_TL_Y.Name = "numericUpDown_ActiveArea_TL_Y";
            this.numericUpDown_ActiveArea_TL_Y.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown_ActiveArea_TL_Y.TabIndex = 18;
            this.numericUpDown_ActiveArea_TL_Y.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_TL_Y_ValueChanged);
            // 
            // label_ActiveArea_Instruction
            // 
            this.label_ActiveArea_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ActiveArea_Instruction.Location = new System.Drawing.Point(17, 323);
            this.label_ActiveArea_Instruction.Name = "label_ActiveArea_Instruction";
            this.label_ActiveArea_Instruction.Size = new System.Drawing.Size(177, 92);
            this.label_ActiveArea_Instruction.TabIndex = 21;
            this.label_ActiveArea_Instruction.Text = "Select points P1 and P2 (using a Virtual Desktop of 4095 x 4095) to define the Ac" +
    "tive Area of the touch sensor ";
            // 
            // listBox_ActiveArea
            // 
            this.listBox_ActiveArea.FormattingEnabled = true;
            this.listBox_ActiveArea.Items.AddRange(new object[] {
            "Full Sensor",
            "Left Half",
            "Top Half",
            "Right Half",
            "Bottom Half"});
            this.listBox_ActiveArea.Location = new System.Drawing.Point(93, 33);
            this.listBox_ActiveArea.Name = "listBox_ActiveArea";
            this.listBox_ActiveArea.Size = new System.Drawing.Size(101, 95);
            this.listBox_ActiveArea.TabIndex = 0;
            this.listBox_ActiveArea.SelectedIndexChanged += new System.EventHandler(this.listBox_ActiveArea_SelectedIndexChanged);
            // 
            // numericUpDown_ActiveArea_TL_X
            // 
            this.numericUpDown_ActiveArea_TL_X.Location = new System.Drawing.Point(213, 386);
            this.numericUpDown_ActiveArea_TL_X.Maximum = new decimal(new int[] {
            4095,
            0,
            0,
            0});
            this.numericUpDown_ActiveArea_TL_X.Name = "numericUpDown_ActiveArea_TL_X";
            this.numericUpDown_ActiveArea_TL_X.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown_ActiveArea_TL_X.TabIndex = 17;
            this.numericUpDown_ActiveArea_TL_X.ValueChanged += new System.EventHandler(this.numericUpDown_ActiveArea_TL_X_ValueChanged);
            // 
            // panel_ActiveArea_Bezel_Outer
            // 
            this.panel_ActiveArea_Bezel_Outer.BackColor = System.Drawing.Color.Black;
            this.panel_ActiveArea_Bezel_Outer.Controls.Add(this.panel_ActiveArea_Bezel_Inner);
            this.panel_ActiveArea_Bezel_Outer.Location = new System.Drawing.Point(198, 33);
            this.panel_ActiveArea_Bezel_Outer.Name = "panel_ActiveArea_Bezel_Outer";
            this.panel_ActiveArea_Bezel_Outer.Size = new System.Drawing.Size(542, 318);
            this.panel_ActiveArea_Bezel_Outer.TabIndex = 16;
            // 
            // panel_ActiveArea_Bezel_Inner
            // 
            this.panel_ActiveArea_Bezel_Inner.BackColor = System.Drawing.Color.Black;
            this.panel_ActiveArea_Bezel_Inner.Location = new System.Drawing.Point(15, 15);
            this.panel_ActiveArea_Bezel_Inner.Name = "panel_ActiveArea_Bezel_Inner";
            this.panel_ActiveArea_Bezel_Inner.Size = new System.Drawing.Size(512, 288);
            this.panel_ActiveArea_Bezel_Inner.TabIndex = 0;
            this.panel_ActiveArea_Bezel_Inner.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_ActiveArea_Bezel_Inner_Paint);
            // 
            // ActiveAreaView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.label_P2_Y);
            this.Controls.Add(this.label_P2_X);
            this.Controls.Add(this.label_P1_Y);
            this.Controls.Add(this.label_P1_X);
            this.Controls.Add(this.numericUpDown_ActiveArea_BR_Y);
            this.Controls.Add(this.numericUpDown_ActiveArea_BR_X);
            this.Controls.Add(this.numericUpDown_ActiveArea_TL_Y);
            this.Controls.Add(this.label_ActiveArea_Instruction);
            this.Controls.Add(this.listBox_ActiveArea);
            this.Controls.Add(this.numericUpDown_ActiveArea_TL_X);
            this.Controls.Add(this.panel_ActiveArea_Bezel_Outer);
            this.MaximumSize = new System.Drawing.Size(762, 447);
            this.MinimumSize = new System.Drawing.Size(762, 447);
            this.Name = "ActiveAreaView";
            this.Size = new System.Drawing.Size(762, 447);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_BR_X)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ActiveArea_TL_X)).EndInit();
            this.panel_ActiveArea_Bezel_Outer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label label_P2_Y;
        private System.Windows.Forms.Label label_P2_X;
        private System.Windows.Forms.Label label_P1_Y;
        private System.Windows.Forms.Label label_P1_X;
        private System.Windows.Forms.NumericUpDown numericUpDown_ActiveArea_BR_Y;
        private System.Windows.Forms.NumericUpDown numericUpDown_ActiveArea_BR_X;
        private System.Windows.Forms.NumericUpDown numericUpDown_ActiveArea_TL_Y;
        private System.Windows.Forms.Label label_ActiveArea_Instruction;
        private System.Windows.Forms.ListBox listBox_ActiveArea;
        private System.Windows.Forms.NumericUpDown numericUpDown_ActiveArea_TL_X;
        private System.Windows.Forms.Panel panel_ActiveArea_Bezel_Outer;
        private System.Windows.Forms.Panel panel_ActiveArea_Bezel_Inner;
    }
}
