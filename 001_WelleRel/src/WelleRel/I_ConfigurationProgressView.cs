/*
 * Declares a progress window's view: the form, progress bar and Cancel button, a progress value
 * that can be read and set, and action and instruction texts that can only be set.
 */
using System.Windows.Forms;

namespace WelleRel
{
    namespace Views
    {
        public interface I_ConfigurationProgressView
        {
            // Properties
            Presenters.ConfigurationProgressPresenter Presenter { set; }

            Form           ConfigurationProgress_Form       { get; }
            ProgressBar    ConfigurationProgress_ProgressBar { get; }
            Button         Cancel_Button                    { get; }

            int ConfigurationProgress_Value  { get; set; }
            string Action_Text               { set; }
            string Instruction_Text          { set; }
        }
    }
}
