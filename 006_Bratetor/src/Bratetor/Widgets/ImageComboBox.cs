/*
 * Combo box that draws each ComboBoxOfImagesItem as an icon from ImageList followed by its text.
 * OnDrawItem only runs when DrawMode is set to an owner-draw mode. Items of other types, and the
 * empty index, fall back to plain text through the catch block.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Bratetor.Widgets
{
    #region ImageComboBox
    /// <summary>
    /// Classe d'extention ImageComboBox
    /// </summary>
    public class ImageComboBox : ComboBox
    {
        private ImageList imageList;
        private System.ComponentModel.IContainer components;

        public ImageComboBox()
        {
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; }
        }

        /// <summary>
        /// ajoute le controle au conteneur
        /// </summary>
        /// <param name="container"></param>
        public ImageComboBox(IContainer container)
        {
            container.Add(this);
        }

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();
            ComboBoxOfImagesItem item;
            // This is read outside the try block, so ImageList must be set before any item is
            // drawn.
            Size imageSize = imageList.ImageSize;
            Rectangle bounds = ea.Bounds;
            SolidBrush foreBrush = new SolidBrush(ea.ForeColor);

            try
            {
                // "as" yields null for items of other types, so item.ImageIndex throws and the
                // catch draws the item's ToString. An index of -1 also throws here, and the catch
                // then draws the control's Text.
                item = Items[ea.Index] as ComboBoxOfImagesItem;
                if (item.ImageIndex != -1)
                {
                    
                    imageList.Draw(ea.Graphics, bounds.Left, bounds.Top, item.ImageIndex);
                    // Text starts one icon width to the right; with 16-pixel icons, it is 16
                    // pixels in from the left edge.
                    ea.Graphics.DrawString(item.Text,
                        ea.Font, foreBrush,
                        bounds.Left + imageSize.Width, bounds.Top);
                }
                else
                {
                    ea.Graphics.DrawString(item.Text, ea.Font, foreBrush, bounds.Left, bounds.Top);
                }
            }
            catch
            {
                if (ea.Index != -1)
                    ea.Graphics.DrawString(Items[ea.Index].ToString(), ea.Font, foreBrush, bounds.Left, bounds.Top);
                else
                    ea.Graphics.DrawString(Text, ea.Font, foreBrush, bounds.Left, bounds.Top);
            }
            finally
            {
                foreBrush.Dispose();
            }
            base.OnDrawItem(ea);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
    #endregion
}
