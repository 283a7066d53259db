/*
 * Axis options view: each of invert X, invert Y and swap X and Y has both a button and a check
 * box. PageAutoScroll is set-only here.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_AxisOptionsView
    {
        #region Interface
        AxisOptionsPresenter Presenter { set; }
        bool PageAutoScroll { set; }
        Button InvertXAxis_Button { get; }
        CheckBox InvertXAxis_CheckBox { get; }
        Button InvertYAxis_Button { get; }
        CheckBox InvertYAxis_CheckBox { get; }
        Button SwapXYAxis_Button { get; }
        CheckBox SwapXYAxis_CheckBox { get; }

        #endregion
    }
}
