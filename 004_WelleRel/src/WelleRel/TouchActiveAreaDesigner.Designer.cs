namespace WelleRel
{
    partial class TouchActiveAreaDesigner
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_Drawing = new System.Windows.Forms.Panel();
            this.panel_Controls = new System.Windows.Forms.Panel();
            this.panel_Controls2 = new System.Windows.Forms.Panel();
            this.label_ShowXY = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox_ActiveAreas_Remap_TopLeft_X = new System.Windows.Forms.TextBox();
            this.radioButton_ActiveAreas_Remap = new System.Windows.Forms.RadioButton();
            this.textBox_ActiveAreas_Remap_BottomRight_X = new System.Windows.Forms.TextBox();
            this.textBox_ActiveAreas_Remap_BottomRight_Y = new System.Windows.Forms.TextBox();
            this.radioButton_ActiveAreas_Normal = new System.Windows.Forms.RadioButton();
            this.textBox_ActiveAreas_Remap_TopLeft_Y = new System.Windows.Forms.TextBox();
            this.textBox_ActiveAreas_TopLeft_X = new System.Windows.Forms.TextBox();
            this.button_ActiveAreas_Reset = new System.Windows.Forms.Button();
            this.textBox_ActiveAreas_BottomRight_X = new System.Windows.Forms.TextBox();
            this.button_ActiveAreas_Delete = new System.Windows.Forms.Button();
            this.textBox_ActiveAreas_BottomRight_Y = new System.Windows.Forms.TextBox();
            this.button_ActiveAreas_Save = new System.Windows.Forms.Button();
            this.textBox_ActiveAreas_TopLeft_Y = new System.Windows.Forms.TextBox();
            this.listBox_TouchActiveAreas = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel_Controls.SuspendLayout();
            this.panel_Controls2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Drawing
            // 
            this.panel_Drawing.BackColor = System.Drawing.Color.Black;
            this.panel_Drawing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Drawing.Location = new System.Drawing.Point(33, 12);
            this.panel_Drawing.Name = "panel_Drawing";
            this.panel_Drawing.Size = new System.Drawing.Size(497, 1024);
            this.panel_Drawing.TabIndex = 0;
            this.panel_Drawing.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Drawing_Paint);
            // 
            // panel_Controls
            // 
            this.panel_Controls.Controls.Add(this.panel_Controls2);
            this.panel_Controls.Controls.Add(this.listBox_TouchActiveAreas);
            this.panel_Controls.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_Controls.Location = new System.Drawing.Point(899, 0);
            this.panel_Controls.Name = "panel_Controls";
            this.panel_Controls.Size = new System.Drawing.Size(365, 986);
            this.panel_Controls.TabIndex = 1;
            // 
            // panel_Controls2
            // 
            this.panel_Controls2.Controls.Add(this.label_ShowXY);
            this.panel_Controls2.Controls.Add(this.panel1);
            this.panel_Controls2.Controls.Add(this.textBox_ActiveAreas_TopLeft_X);
            this.panel_Controls2.Controls.Add(this.button_ActiveAreas_Reset);
            this.panel_Controls2.Controls.Add(this.textBox_ActiveAreas_BottomRight_X);
            this.panel_Controls2.Controls.Add(this.button_ActiveAreas_Delete);
            this.panel_Controls2.Controls.Add(this.textBox_ActiveAreas_BottomRight_Y);
            this.panel_Controls2.Controls.Add(this.button_ActiveAreas_Save);
            this.panel_Controls2.Controls.Add(this.textBox_ActiveAreas_TopLeft_Y);
            this.panel_Controls2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Controls2.Location = new System.Drawing.Point(0, 329);
            this.panel_Controls2.Name = "panel_Controls2";
            this.panel_Controls2.Size = new System.Drawing.Size(365, 657);
            this.panel_Controls2.TabIndex = 10;
            // 
            // label_ShowXY
            // 
            this.label_ShowXY.AutoSize = true;
            this.label_ShowXY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_ShowXY.Location = new System.Drawing.Point(19, 172);
            this.label_ShowXY.Name = "label_ShowXY";
            this.label_ShowXY.Size = new System.Drawing.Size(72, 15);
            this.label_ShowXY.TabIndex = 8;
            this.label_ShowXY.Text = "<0000,0000>";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox_ActiveAreas_Remap_TopLeft_X);
            this.panel1.Controls.Add(this.radioButton_ActiveAreas_Remap);
            this.panel1.Controls.Add(this.textBox_ActiveAreas_Remap_BottomRight_X);
            this.panel1.Controls.Add(this.textBox_ActiveAreas_Remap_BottomRight_Y);
            this.panel1.Controls.Add(this.radioButton_ActiveAreas_Normal);
            this.panel1.Controls.Add(this.textBox_ActiveAreas_Remap_TopLeft_Y);
            this.panel1.Location = new System.Drawing.Point(19, 42);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(322, 123);
            this.panel1.TabIndex = 7;
            // 
            // textBox_ActiveAreas_Remap_TopLeft_X
            // 
            this.textBox_ActiveAreas_Remap_TopLeft_X.Enabled = false;
            this.textBox_ActiveAreas_Remap_TopLeft_X.Location = new System.Drawing.Point(73, 43);
            this.textBox_ActiveAreas_Remap_TopLeft_X.Name = "textBox_ActiveAreas_Remap_TopLeft_X";
            this.textBox_ActiveAreas_Remap_TopLeft_X.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_Remap_TopLeft_X.TabIndex = 6;
            this.textBox_ActiveAreas_Remap_TopLeft_X.Text = "0000";
            this.textBox_ActiveAreas_Remap_TopLeft_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_Remap_TopLeft_X.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_Remap_TopLeft_X_TextChanged);
            // 
            // radioButton_ActiveAreas_Remap
            // 
            this.radioButton_ActiveAreas_Remap.AutoSize = true;
            this.radioButton_ActiveAreas_Remap.Location = new System.Drawing.Point(13, 43);
            this.radioButton_ActiveAreas_Remap.Name = "radioButton_ActiveAreas_Remap";
            this.radioButton_ActiveAreas_Remap.Size = new System.Drawing.Size(59, 17);
            this.radioButton_ActiveAreas_Remap.TabIndex = 5;
            this.radioButton_ActiveAreas_Remap.TabStop = true;
            this.radioButton_ActiveAreas_Remap.Text = "Remap";
            this.radioButton_ActiveAreas_Remap.UseVisualStyleBackColor = true;
            this.radioButton_ActiveAreas_Remap.CheckedChanged += new System.EventHandler(this.radioButton_ActiveAreas_Remap_CheckedChanged);
            // 
            // textBox_ActiveAreas_Remap_BottomRight_X
            // 
            this.textBox_ActiveAreas_Remap_BottomRight_X.Enabled = false;
            this.textBox_ActiveAreas_Remap_BottomRight_X.Location = new System.Drawing.Point(197, 43);
            this.textBox_ActiveAreas_Remap_BottomRight_X.Name = "textBox_ActiveAreas_Remap_BottomRight_X";
            this.textBox_ActiveAreas_Remap_BottomRight_X.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_Remap_BottomRight_X.TabIndex = 8;
            this.textBox_ActiveAreas_Remap_BottomRight_X.Text = "0000";
            this.textBox_ActiveAreas_Remap_BottomRight_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_Remap_BottomRight_X.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_Remap_BottomRight_X_TextChanged);
            // 
            // textBox_ActiveAreas_Remap_BottomRight_Y
            // 
            this.textBox_ActiveAreas_Remap_BottomRight_Y.Enabled = false;
            this.textBox_ActiveAreas_Remap_BottomRight_Y.Location = new System.Drawing.Point(255, 43);
            this.textBox_ActiveAreas_Remap_BottomRight_Y.Name = "textBox_ActiveAreas_Remap_BottomRight_Y";
            this.textBox_ActiveAreas_Remap_BottomRight_Y.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_Remap_BottomRight_Y.TabIndex = 9;
            this.textBox_ActiveAreas_Remap_BottomRight_Y.Text = "0000";
            this.textBox_ActiveAreas_Remap_BottomRight_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_Remap_BottomRight_Y.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_Remap_BottomRight_Y_TextChanged);
            // 
            // radioButton_ActiveAreas_Normal
            // 
            this.radioButton_ActiveAreas_Normal.AutoSize = true;
            this.radioButton_ActiveAreas_Normal.Checked = true;
            this.radioButton_ActiveAreas_Normal.Location = new System.Drawing.Point(13, 19);
            this.radioButton_ActiveAreas_Normal.Name = "radioButton_ActiveAreas_Normal";
            this.radioButton_ActiveAreas_Normal.Size = new System.Drawing.Size(58, 17);
            this.radioButton_ActiveAreas_Normal.TabIndex = 4;
            this.radioButton_ActiveAreas_Normal.TabStop = true;
            this.radioButton_ActiveAreas_Normal.Text = "Normal";
            this.radioButton_ActiveAreas_Normal.UseVisualStyleBackColor = true;
            this.radioButton_ActiveAreas_Normal.CheckedChanged += new System.EventHandler(this.radioButton_ActiveAreas_Normal_CheckedChanged);
            // 
            // textBox_ActiveAreas_Remap_TopLeft_Y
            // 
            this.textBox_ActiveAreas_Remap_TopLeft_Y.Enabled = false;
            this.textBox_ActiveAreas_Remap_TopLeft_Y.Location = new System.Drawing.Point(129, 43);
            this.textBox_ActiveAreas_Remap_TopLeft_Y.Name = "textBox_ActiveAreas_Remap_TopLeft_Y";
            this.textBox_ActiveAreas_Remap_TopLeft_Y.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_Remap_TopLeft_Y.TabIndex = 7;
            this.textBox_ActiveAreas_Remap_TopLeft_Y.Text = "0000";
            this.textBox_ActiveAreas_Remap_TopLeft_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_Remap_TopLeft_Y.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_Remap_TopLeft_Y_TextChanged);
            // 
            // textBox_ActiveAreas_TopLeft_X
            // 
            this.textBox_ActiveAreas_TopLeft_X.Location = new System.Drawing.Point(19, 15);
            this.textBox_ActiveAreas_TopLeft_X.Name = "textBox_ActiveAreas_TopLeft_X";
            this.textBox_ActiveAreas_TopLeft_X.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_TopLeft_X.TabIndex = 0;
            this.textBox_ActiveAreas_TopLeft_X.Text = "0000";
            this.textBox_ActiveAreas_TopLeft_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_TopLeft_X.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_TopLeft_X_TextChanged);
            // 
            // button_ActiveAreas_Reset
            // 
            this.button_ActiveAreas_Reset.Enabled = false;
            this.button_ActiveAreas_Reset.Location = new System.Drawing.Point(19, 293);
            this.button_ActiveAreas_Reset.Name = "button_ActiveAreas_Reset";
            this.button_ActiveAreas_Reset.Size = new System.Drawing.Size(157, 51);
            this.button_ActiveAreas_Reset.TabIndex = 11;
            this.button_ActiveAreas_Reset.Text = "&Reset all areas";
            this.button_ActiveAreas_Reset.UseVisualStyleBackColor = true;
            this.button_ActiveAreas_Reset.Click += new System.EventHandler(this.button_ActiveAreas_Reset_Click);
            // 
            // textBox_ActiveAreas_BottomRight_X
            // 
            this.textBox_ActiveAreas_BottomRight_X.Location = new System.Drawing.Point(143, 15);
            this.textBox_ActiveAreas_BottomRight_X.Name = "textBox_ActiveAreas_BottomRight_X";
            this.textBox_ActiveAreas_BottomRight_X.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_BottomRight_X.TabIndex = 2;
            this.textBox_ActiveAreas_BottomRight_X.Text = "0000";
            this.textBox_ActiveAreas_BottomRight_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_BottomRight_X.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_BottomRight_X_TextChanged);
            // 
            // button_ActiveAreas_Delete
            // 
            this.button_ActiveAreas_Delete.Enabled = false;
            this.button_ActiveAreas_Delete.Location = new System.Drawing.Point(19, 350);
            this.button_ActiveAreas_Delete.Name = "button_ActiveAreas_Delete";
            this.button_ActiveAreas_Delete.Size = new System.Drawing.Size(157, 51);
            this.button_ActiveAreas_Delete.TabIndex = 12;
            this.button_ActiveAreas_Delete.Text = "&Delete this area";
            this.button_ActiveAreas_Delete.UseVisualStyleBackColor = true;
            this.button_ActiveAreas_Delete.Click += new System.EventHandler(this.button_ActiveAreas_Delete_Click);
            // 
            // textBox_ActiveAreas_BottomRight_Y
            // 
            this.textBox_ActiveAreas_BottomRight_Y.Location = new System.Drawing.Point(201, 15);
            this.textBox_ActiveAreas_BottomRight_Y.Name = "textBox_ActiveAreas_BottomRight_Y";
            this.textBox_ActiveAreas_BottomRight_Y.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_BottomRight_Y.TabIndex = 3;
            this.textBox_ActiveAreas_BottomRight_Y.Text = "0000";
            this.textBox_ActiveAreas_BottomRight_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_BottomRight_Y.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_BottomRight_Y_TextChanged);
            // 
            // button_ActiveAreas_Save
            // 
            this.button_ActiveAreas_Save.Enabled = false;
            this.button_ActiveAreas_Save.Location = new System.Drawing.Point(19, 236);
            this.button_ActiveAreas_Save.Name = "button_ActiveAreas_Save";
            this.button_ActiveAreas_Save.Size = new System.Drawing.Size(157, 51);
            this.button_ActiveAreas_Save.TabIndex = 10;
            this.button_ActiveAreas_Save.Text = "&Save";
            this.button_ActiveAreas_Save.UseVisualStyleBackColor = true;
            this.button_ActiveAreas_Save.Click += new System.EventHandler(this.button_ActiveAreas_Save_Click);
            // 
            // textBox_ActiveAreas_TopLeft_Y
            // 
            this.textBox_ActiveAreas_TopLeft_Y.Location = new System.Drawing.Point(75, 15);
            this.textBox_ActiveAreas_TopLeft_Y.Name = "textBox_ActiveAreas_TopLeft_Y";
            this.textBox_ActiveAreas_TopLeft_Y.Size = new System.Drawing.Size(52, 20);
            this.textBox_ActiveAreas_TopLeft_Y.TabIndex = 1;
            this.textBox_ActiveAreas_TopLeft_Y.Text = "0000";
            this.textBox_ActiveAreas_TopLeft_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ActiveAreas_TopLeft_Y.TextChanged += new System.EventHandler(this.textBox_ActiveAreas_TopLeft_Y_TextChanged);
            // 
            // listBox_TouchActiveAreas
            // 
            this.listBox_TouchActiveAreas.Dock = System.Windows.Forms.DockStyle.Top;
            this.listBox_TouchActiveAreas.FormattingEnabled = true;
            this.listBox_TouchActiveAreas.Location = new System.Drawing.Point(0, 0);
            this.listBox_TouchActiveAreas.Name = "listBox_TouchActiveAreas";
            this.listBox_TouchActiveAreas.Size = new System.Drawing.Size(365, 329);
            this.listBox_TouchActiveAreas.TabIndex = 12;
            this.listBox_TouchActiveAreas.SelectedIndexChanged += new System.EventHandler(this.listBox_TouchActiveAreas_SelectedIndexChanged);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TouchActiveAreaDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1264, 986);
            this.Controls.Add(this.panel_Controls);
            this.Controls.Add(this.panel_Drawing);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "TouchActiveAreaDesigner";
            this.Text = "TouchActiveAreaDesigner";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TouchActiveAreaDesigner_FormClosing);
            this.Load += new System.EventHandler(this.TouchActiveAreaDesigner_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TouchActiveAreaDesigner_KeyUp);
            this.panel_Controls.ResumeLayout(false);
            this.panel_Controls2.ResumeLayout(false);
            this.panel_Controls2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel_Drawing;
        private System.Windows.Forms.Panel panel_Controls;
        private System.Windows.Forms.ListBox listBox_TouchActiveAreas;
        private System.Windows.Forms.Button button_ActiveAreas_Reset;
        private System.Windows.Forms.Button button_ActiveAreas_Delete;
        private System.Windows.Forms.Button button_ActiveAreas_Save;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_TopLeft_X;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_BottomRight_Y;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_TopLeft_Y;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_BottomRight_X;
        private System.Windows.Forms.Panel panel_Controls2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_Remap_TopLeft_X;
        private System.Windows.Forms.RadioButton radioButton_ActiveAreas_Remap;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_Remap_BottomRight_X;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_Remap_BottomRight_Y;
        private System.Windows.Forms.RadioButton radioButton_ActiveAreas_Normal;
        private System.Windows.Forms.TextBox textBox_ActiveAreas_Remap_TopLeft_Y;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label_ShowXY;
    }
}
