using System;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
	public class Threshold
	{
		public Threshold(TrackBar _trackBar)
		{
			trackBar = _trackBar;
		}

		public TrackBar trackBar;

		public void OnIncreaseThreshold(TouchController _touchController)     // Called by a button click.
		{
			if (trackBar.Value < trackBar.Maximum)
				trackBar.Value++;
			OnConfirmChanges(_touchController);
		}

		public void OnDecreaseThreshold(TouchController _touchController)     // Called by a button click.
		{
			if (trackBar.Value > trackBar.Minimum)
				trackBar.Value--;

			OnConfirmChanges(_touchController);
		}

		public void OnDirectionInput(TouchController _touchController, KeyEventArgs _e)
		{
			switch (_e.KeyCode)
			{
				case Keys.Left:
					OnDecreaseThreshold(_touchController);
					break;

				case Keys.Right:
					OnIncreaseThreshold(_touchController);
					break;
			}
		}

		/// <summary>
		/// Updates the Graphics in the G UI i.e. the position of the slider thumb etc.
		/// </summary>
		/// <param name="_touchController">Touch Controller Object</param>
		public void OnUpdateGraphics(TouchController _touchController)
		{
			UpdateGraphics(_touchController);
		}

		/// <summary>
		/// This method called when the slider has finished and now we need to update graphics AND to call the controller and update there
		/// </summary>
		/// <param name="_touchController"></param>
		public void OnConfirmChanges(TouchController _touchController)
		{
			UpdateGraphics(_touchController);
			UpdateController(_touchController);
		}

		protected virtual void UpdateGraphics(TouchController _touchController)
		{
			Console.WriteLine("Update Graphics - Base Implementation of Threshold Class");
		}

		protected virtual void UpdateController(TouchController _touchController)
		{
			Console.WriteLine("Update Controller -  Base Implementation of Threshold Class");
		}

		public virtual void InitialiseGUI(TouchController _touchController)
		{
			switch (_touchController.touchControllerType)
			{
				case TouchController.TouchControllerType.ZXY100:
					ZXY100_GUI_Setup();
					break;
				case TouchController.TouchControllerType.ZXY110:
					ZXY110_GUI_Setup();
					break;
				case TouchController.TouchControllerType.ZXY150:
					ZXY150_GUI_Setup();
					break;
				case TouchController.TouchControllerType.ZXY200:
					ZXY200_GUI_Setup();
					break;
				case TouchController.TouchControllerType.ZXY300:
					ZXY300_GUI_Setup();
					break;
				case TouchController.TouchControllerType.ZXY500:
					ZXY500_GUI_Setup();
					break;
				default:
					Default_GUI_Setup();
					break;
			}
		}

		protected virtual void Default_GUI_Setup()
		{
		}
		protected virtual void ZXY100_GUI_Setup()
		{
		}
		protected virtual void ZXY100_GUI_Setup(TouchController _touchController)
		{
		}

		protected virtual void ZXY110_GUI_Setup()
		{
		}
		protected virtual void ZXY110_GUI_Setup(TouchController _touchController)
		{
		}
		protected virtual void ZXY150_GUI_Setup()
		{
		}
		protected virtual void ZXY200_GUI_Setup()
		{
		}
		protected virtual void ZXY300_GUI_Setup()
		{
		}
		protected virtual void ZXY500_GUI_Setup()
		{
		}
	}
}
