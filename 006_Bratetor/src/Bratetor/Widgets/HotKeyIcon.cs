/*
 * A picture box that adds nothing to the base PictureBox.
 */
using System.Windows.Forms;

namespace Bratetor.Widgets
{
    public class HotKeyIcon : PictureBox
    {
        public HotKeyIcon() : base()
        {
        }

     
    }
}
