/*
 * Contract for multi-display support: flags to enable it and track screen identification, creating
 * the identification forms, and key and mouse handlers with the usual WinForms event signatures.
 */
using System.Windows.Forms;

namespace WelleRel.Models
{
    public interface I_MultiDisplayModel
    {
        #region Interface
        bool EnableMultiDisplay { get; set; }
        bool IdentifyDisplaysVisible { get; set; }
        bool ScreenIdentDone { get; set; }
        Form[] GenerateDisplayIdentificationForms();
        void SelsaRex_Screen_Ident_key(object sender, KeyPressEventArgs kpe);
        void SelsaRex_Screen_Ident_mouse(object sender, MouseEventArgs mea);
        #endregion
    }
}
