/*
 * Frames the display-assignment dialog with an instruction header, a scrolling panel that the
 * presenter fills through DisplayBinding_Panel, and Apply and Cancel buttons. The view holds no
 * binding logic: both buttons forward to Presenter, which must be set before either one is
 * clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    public class DisplayBindingView : Form, I_DisplayBindingView
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Controls are added Fill, then Top, then Bottom, and docking lays out the last-added
        /// control first, so the fill panel gets the height that the header and button bar leave.
        /// </summary>
        private System.Windows.Forms.Panel panel_DisplayBindings;
        private System.Windows.Forms.Panel panel_Instructions;
        private System.Windows.Forms.Label label_Instruction;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Panel panel_Confirm;

        #region Properties

        public DisplayBindingPresenter Presenter { get; set; }

        public System.Drawing.Point DisplayBinding_Location { set { Location = value; } }
         
        public System.Drawing.Icon DisplayBinding_Icon { set { this.Icon = value; } }

        public Panel Instructions_Panel { get { return panel_Instructions; } }

        public Panel DisplayBinding_Panel { get { return panel_DisplayBindings; } }

        /// <summary>
        /// Write-only; each assignment adds another KeyUp handler instead of replacing the previous
        /// one.
        /// </summary>
        public KeyEventHandler DisplayBinding_KeyUp { set { this.KeyUp += value; } }

        #endregion Properties

        #region Initialisation

        public DisplayBindingView()
        {
            InitializeComponent();
        }

        #endregion Initialisation 

        #region Event Handling

        private void button_exit_Click(object sender, EventArgs e)
        {
            Presenter.OnExit(sender, e);
        }

        private void button_saveBindings_Click(object sender, EventArgs e)
        {
            // Reached from button_Save, labelled Apply; the presenter always gets
            // DialogResult.None here.
            Presenter.OnSaveBindings(System.Windows.Forms.DialogResult.None);
        }

        #endregion Event Handling

        #region Private methods

        #endregion Private methods

        #region Public methods

        public void CloseForm()
        {
            Close();
        }

        #endregion Public methods

        #region Implementation I_DisplayBindingView
        /// <summary>
        /// An explicit implementation, so this setter can only be reached through
        /// I_DisplayBindingView.
        /// </summary>
        bool I_DisplayBindingView.Enabled { set { this.Enabled = value; } }

        #endregion Implementation I_DisplayBindingView
        #region Component Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_DisplayBindings = new System.Windows.Forms.Panel();
            this.panel_Instructions = new System.Windows.Forms.Panel();
            this.label_Instruction = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Save = new System.Windows.Forms.Button();
            this.panel_Confirm = new System.Windows.Forms.Panel();
            this.panel_Instructions.SuspendLayout();
            this.panel_Confirm.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_DisplayBindings
            // 
            this.panel_DisplayBindings.AutoScroll = true;
            this.panel_DisplayBindings.AutoSize = true;
            this.panel_DisplayBindings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_DisplayBindings.BackColor = System.Drawing.SystemColors.Control;
            this.panel_DisplayBindings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_DisplayBindings.Location = new System.Drawing.Point(0, 61);
            this.panel_DisplayBindings.Margin = new System.Windows.Forms.Padding(0);
            this.panel_DisplayBindings.Name = "panel_DisplayBindings";
            this.panel_DisplayBindings.Padding = new System.Windows.Forms.Padding(30, 10, 30, 10);
            this.panel_DisplayBindings.Size = new System.Drawing.Size(762, 367);
            this.panel_DisplayBindings.TabIndex = 0;
            // 
            // panel_Instructions
            // 
            this.panel_Instructions.AutoSize = true;
            this.panel_Instructions.Controls.Add(this.label_Instruction);
            this.panel_Instructions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Instructions.Location = new System.Drawing.Point(0, 0);
            this.panel_Instructions.Name = "panel_Instructions";
            this.panel_Instructions.Size = new System.Drawing.Size(762, 61);
            this.panel_Instructions.TabIndex = 1;
            // 
            // label_Instruction
            // 
            this.label_Instruction.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_Instruction.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Instruction.Location = new System.Drawing.Point(0, 0);
            this.label_Instruction.Name = "label_Instruction";
            this.label_Instruction.Size = new System.Drawing.Size(762, 61);
            this.label_Instruction.TabIndex = 1;
            this.label_Instruction.Text = "For each controller listed below, select the display.\r\nPress the \"Save\" button to" +
    " store the assignment in the Windows registry.";
            this.label_Instruction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Cancel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Cancel.Location = new System.Drawing.Point(662, 0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(100, 34);
            this.button_Cancel.TabIndex = 2;
            this.button_Cancel.Text = "&Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_exit_Click);
            // 
            // button_Save
            // 
            this.button_Save.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Save.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_Save.Location = new System.Drawing.Point(562, 0);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(100, 34);
            this.button_Save.TabIndex = 0;
            this.button_Save.Text = "&Apply";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_saveBindings_Click);
            // 
            // panel_Confirm
            // 
            this.panel_Confirm.Controls.Add(this.button_Save);
            this.panel_Confirm.Controls.Add(this.button_Cancel);
            this.panel_Confirm.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Confirm.Location = new System.Drawing.Point(0, 428);
            this.panel_Confirm.Name = "panel_Confirm";
            this.panel_Confirm.Size = new System.Drawing.Size(762, 34);
            this.panel_Confirm.TabIndex = 0;
            // 
            // DisplayBindingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(762, 462);
            this.Controls.Add(this.panel_DisplayBindings);
            this.Controls.Add(this.panel_Instructions);
            this.Controls.Add(this.panel_Confirm);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplayBindingView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Multi-Display (Manual Setup)";
            this.panel_Instructions.ResumeLayout(false);
            this.panel_Confirm.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
