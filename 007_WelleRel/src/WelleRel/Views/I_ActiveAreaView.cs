/*
 * Active area view: a list of areas, numeric inputs for one area's corners, and two bezel panels.
 */
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_ActiveAreaView
    {
		#region Interface

		ActiveAreaPresenter Presenter { set; }
		bool PageAutoScroll { get; set; }
		ListBox ActiveAreas_ListBox { get; }
        /// <summary>
        /// The selected area is given by its top-left corner (X, Y) and its bottom-right corner (X,
        /// Y).
        /// </summary>
        NumericUpDown ActiveArea_TL_X_NumericUpDown { get; }
        NumericUpDown ActiveArea_TL_Y_NumericUpDown { get; }
        NumericUpDown ActiveArea_BR_X_NumericUpDown { get; }
        NumericUpDown ActiveArea_BR_Y_NumericUpDown { get; }
        Panel InnerBezel_Panel { get; }
        Panel OuterBezel_Panel { get; }

		#endregion
    }
}
