/*
 * Shows a fixed-size dialog whose controller list is filled by the presenter through
 * DisplayBinding_Panel, while the form itself only lays out the instruction text, the list area
 * and the Apply and Cancel buttons. Both button clicks go straight to Presenter, which must be
 * assigned before the user presses either one, or the click throws a NullReferenceException.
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
        private IContainer components;
        private Panel panel_DisplayBindings;
        private Panel panel_Instructions;
        private Label label_Instruction;
        private Button button_Save;
        private Button button_Cancel;
        private Panel panel_Confirm;

        public DisplayBindingPresenter Presenter { get; set; }

        public Point DisplayBinding_Location
        {
            set
            {
                base.Location = value;
            }
        }
        public Icon DisplayBinding_Icon
        {
            set
            {
                base.Icon = value;
            }
        }
        public Panel Instructions_Panel
        {
            get
            {
                return this.panel_Instructions;
            }
        }
        public Panel DisplayBinding_Panel
        {
            get
            {
                return this.panel_DisplayBindings;
            }
        }
        /// <summary>
        /// Each assignment adds another handler with +=, so setting this twice makes KeyUp call
        /// both handlers; an earlier handler is never replaced.
        /// </summary>
        public KeyEventHandler DisplayBinding_KeyUp
        {
            set
            {
                this.KeyUp += value;
            }
        }

        public DisplayBindingView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Cancel button press
        /// </summary>
        private void button_exit_Click(object sender, EventArgs e)
        {
            Presenter.OnExit(sender, e);
        }

        /// <summary>
        /// Submit button pressed
        /// </summary>
        private void button_saveBindings_Click(object sender, EventArgs e)
        {
            // Always passes DialogResult.None to the presenter.
            Presenter.OnSaveBindings(DialogResult.None);
        }

        public void CloseForm()
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The fill panel is added before the top and bottom panels, so it is docked last and takes
        /// only the space they leave: 462 client height minus 61 and 34 gives the 367 set on it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_DisplayBindings = new Panel();
            this.panel_Instructions = new Panel();
            this.label_Instruction = new Label();
            this.button_Cancel = new Button();
            this.button_Save = new Button();
            this.panel_Confirm = new Panel();
            this.panel_Instructions.SuspendLayout();
            this.panel_Confirm.SuspendLayout();
            base.SuspendLayout();
            this.panel_DisplayBindings.AutoScroll = true;
            this.panel_DisplayBindings.AutoSize = true;
            this.panel_DisplayBindings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panel_DisplayBindings.BackColor = SystemColors.Control;
            this.panel_DisplayBindings.Dock = DockStyle.Fill;
            this.panel_DisplayBindings.Location = new Point(0, 61);
            this.panel_DisplayBindings.Margin = new Padding(0);
            this.panel_DisplayBindings.Name = "panel_DisplayBindings";
            this.panel_DisplayBindings.Padding = new Padding(30, 10, 30, 10);
            this.panel_DisplayBindings.Size = new Size(762, 367);
            this.panel_DisplayBindings.TabIndex = 0;
            this.panel_Instructions.AutoSize = true;
            this.panel_Instructions.Controls.Add(this.label_Instruction);
            this.panel_Instructions.Dock = DockStyle.Top;
            this.panel_Instructions.Location = new Point(0, 0);
            this.panel_Instructions.Name = "panel_Instructions";
            this.panel_Instructions.Size = new Size(762, 61);
            this.panel_Instructions.TabIndex = 1;
            this.label_Instruction.Dock = DockStyle.Top;
            this.label_Instruction.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_Instruction.Location = new Point(0, 0);
            this.label_Instruction.Name = "label_Instruction";
            this.label_Instruction.Size = new Size(762, 61);
            this.label_Instruction.TabIndex = 1;
            this.label_Instruction.Text = "For each controller listed below, select the display.\r\nPress the \"Save\" button to store the assignment in the Windows registry.";
            this.label_Instruction.TextAlign = ContentAlignment.MiddleCenter;
            this.button_Cancel.Dock = DockStyle.Right;
            this.button_Cancel.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button_Cancel.Location = new Point(662, 0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(100, 34);
            this.button_Cancel.TabIndex = 2;
            this.button_Cancel.Text = "&Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new EventHandler(this.button_exit_Click);
            this.button_Save.Dock = DockStyle.Right;
            this.button_Save.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button_Save.Location = new Point(562, 0);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new Size(100, 34);
            this.button_Save.TabIndex = 0;
            this.button_Save.Text = "&Apply";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new EventHandler(this.button_saveBindings_Click);
            this.panel_Confirm.Controls.Add(this.button_Save);
            this.panel_Confirm.Controls.Add(this.button_Cancel);
            this.panel_Confirm.Dock = DockStyle.Bottom;
            this.panel_Confirm.Location = new Point(0, 428);
            this.panel_Confirm.Name = "panel_Confirm";
            this.panel_Confirm.Size = new Size(762, 34);
            this.panel_Confirm.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            base.ClientSize = new Size(762, 462);
            base.Controls.Add(this.panel_DisplayBindings);
            base.Controls.Add(this.panel_Instructions);
            base.Controls.Add(this.panel_Confirm);
            this.ForeColor = SystemColors.WindowText;
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DisplayBindingView";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Multi-Display (Manual Setup)";
            this.panel_Instructions.ResumeLayout(false);
            this.panel_Confirm.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Implemented explicitly so the interface setter reaches the form's own Enabled, which
        /// also disables every child control at once.
        /// </summary>
        bool I_DisplayBindingView.Enabled
        {
            set
            {
                this.Enabled = value;
            }
        }
    }
}
