/*
 * A picture box that adds nothing to the base PictureBox.
 */
using System.Windows.Forms;

namespace AlteFen
{
    class XYDisplay : PictureBox
    {
        public XYDisplay() : base() { }
    }
}
