/*
 * Progress dialog for configuration: exposes the form, progress bar and cancel button, plus a
 * readable progress value and set-only action and instruction texts.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_ConfigurationProgressView
    {
        #region Interface
        ConfigurationProgressPresenter Presenter { set; }
        Form ConfigurationProgress_Form { get; }
        ProgressBar ConfigurationProgress_ProgressBar { get; }
        Button Cancel_Button { get; }

        /// <summary>
        /// A plain int and two strings, so progress can be changed without reaching into the
        /// controls.
        /// </summary>
        int ConfigurationProgress_Value { get; set; }
        string Action_Text { set;  }
        string Instruction_Text { set;  }
        #endregion
    }
}
