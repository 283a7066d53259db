/*
 * A Windows Forms panel that the user drags with the left button. On release it is kept inside its
 * parent, compared with its siblings by squared distance, and trades its isActive flag and
 * BackColor with the nearest one when their colours differ. It then returns to where the drag
 * began and raises OnPanelMove. Every control in the parent is cast to VWDraggablePanel, so the
 * parent must hold only these panels.
 */
namespace WelleRel.Models
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /* This is a panel class derived from the windows forms panel.
     * The primary use is to have instances draggable by the user. On release
     * the panel returns to its place and swaps its state with the nearest panel.
    */
    public class VWDraggablePanel : Panel
    {
        #region Fields

        /// <summary>
        /// Used on release to recognise the dragged panel among its parent's controls.
        /// </summary>
        public int ID;
        public Point rowColummnNumber;
        public Boolean isActive;

        /// <summary>
        /// The grab point in the panel's own coordinates, held for the whole drag.
        /// </summary>
        private Point start;

        /// <summary>
        /// Where the panel sat when the drag began; it is returned here on release.
        /// </summary>
        private Point originalStartLocation;

        #endregion

        public VWDraggablePanel()
        {
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DraggablePanel_MouseDown);
            SetDoubleBuffered();
        }

        #region Public methods

        public event EventHandler OnPanelMove;

        public void SetDoubleBuffered()
        {
            this.DoubleBuffered = true;
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        #region Private methdods

        /// <summary>
        /// Move and up handlers are attached only while a left-button drag is in progress.
        /// </summary>
        private void DraggablePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                start = e.Location;

                VWDraggablePanel p = sender as VWDraggablePanel;

                originalStartLocation = p.Location;

                p.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DraggablePanel_MouseUp);
                p.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DraggablePanel_MouseMove);

            }
        }

        private void DraggablePanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            VWDraggablePanel p = sender as VWDraggablePanel;

            // Removing a new delegate works because delegates for the same target and method
            // compare equal.
            p.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.DraggablePanel_MouseMove);
            p.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.DraggablePanel_MouseUp);

            // The position is clamped to 2 pixels from the left and top and within the parent's
            // size, so the nearest-panel search uses an on-screen point.
            if (p.Location.X < 2)
            {
                p.Location = new Point(2, p.Location.Y);
            }

            if (p.Location.Y < 2)
            {
                p.Location = new Point(p.Location.X, 2);
            }

            if (p.Location.X > p.Parent.Size.Width - p.Size.Width)
            {
                p.Location = new Point(p.Parent.Size.Width - p.Size.Width, p.Location.Y);
            }

            if (p.Location.Y > p.Parent.Size.Height - p.Size.Height)
            {
                p.Location = new Point(p.Location.X, p.Parent.Size.Height - p.Size.Height);
            }

            int distance, distanceTo = 0, newId = 0;
            int xDist, yDist;

            //Find which panel it's closest to.
            for (int i = 0; i < p.Parent.Controls.Count; i++)
            {
                //ALWAYS use the newest position of each panel bar the one being moved. 
                if (p.ID == ((VWDraggablePanel)p.Parent.Controls[i]).ID)
                {
                    xDist = originalStartLocation.X - p.Location.X;
                    yDist = originalStartLocation.Y - p.Location.Y;
                }
                else
                {
                    xDist = p.Parent.Controls[i].Location.X - p.Location.X;
                    yDist = p.Parent.Controls[i].Location.Y - p.Location.Y;
                }

                distance = (xDist * xDist) + (yDist * yDist);

                // The first control seeds the minimum; on a tie, the earlier control wins.
                if (i == 0)
                {
                    distanceTo = distance;
                    newId = i;
                }
                else if (distance < distanceTo)
                {
                    distanceTo = distance;
                    newId = i;
                }
            }

            //swap the panels' colours if they are different!
            if (p.BackColor != ((VWDraggablePanel)p.Parent.Controls[newId]).BackColor)
            {
                bool tempActive = ((VWDraggablePanel)p.Parent.Controls[newId]).isActive;
                Color tempBackColour = ((VWDraggablePanel)p.Parent.Controls[newId]).BackColor;

                ((VWDraggablePanel)p.Parent.Controls[newId]).isActive = p.isActive;
                ((VWDraggablePanel)p.Parent.Controls[newId]).BackColor = p.BackColor;

                p.isActive = tempActive;
                p.BackColor = tempBackColour;
            }

            p.Location = originalStartLocation;

            OnPanelMove.Invoke(this, EventArgs.Empty);
        }

        private void DraggablePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            VWDraggablePanel p = sender as VWDraggablePanel;
            // The mouse position is relative to the panel, so the panel moves by the pointer's
            // offset from the grab point. Example: grab at (10, 10) and pointer at (15, 12) moves
            // the panel by (5, 2).
            p.Location = new Point(p.Location.X - (start.X - e.X), p.Location.Y - (start.Y - e.Y));
        }

        #endregion
    }
}
