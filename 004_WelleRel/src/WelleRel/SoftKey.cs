/*
 * Ties a form button to a key code and two captions, normal and alternate, showing the normal
 * caption from the start.
 */
using System.Windows.Forms;

namespace WelleRel
{
    public class SoftKey
    {
        public Keys softKeyKeyCode;
        public Button softKeyButton;
        public string normalText;
        public string altText;

        public SoftKey(Button _newSoftKeyButton, string _newNormalText, string _newAltText, Keys _newSoftKeyCode)
        {
            softKeyButton = _newSoftKeyButton;
            normalText = _newNormalText;
            altText = _newAltText;
            softKeyKeyCode = _newSoftKeyCode;

            // The button shows the normal caption at first.
            softKeyButton.Text = normalText;
        }
    }
}
