using System;
using System.Reflection;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.TimeLine.Design.Designer;
using Janus.Windows.TimeLine.Design.Dialogs;



namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Helper class to call from TimeLineDesigner
	/// </summary>
	public static class DesignHelper
	{
		private static bool? componentAssemblyLoaded = null;

		/// <summary>
		/// This method displays the AboutBox of the component.
		/// </summary>
		/// <param name="timeline">TimeLine component instance for which the AboutBox is to be displayed.</param>
		public static void ShowAboutBox(TimeLine timeline)
		{
			AboutDialog dlg = new AboutDialog();
			dlg.Show(timeline);
			dlg.Dispose();
		}
		/// <summary>
		/// This method displays the EditControl dialog which is used to 
		/// design all the elements of the TimeLine control.
		/// </summary>
		/// <param name="timeline">TimeLine component instance that needs to be designed.</param>
		/// <returns>Dialog Result value.</returns>
		public static DialogResult ShowTimeLineDesigner(TimeLine timeline)
		{
			TimeLineDesignerDialog dlg = new TimeLineDesignerDialog();
			dlg.Show(timeline);
			DialogResult result = dlg.DialogResult;
			dlg.Dispose();
			return result;
		}

		/// <summary>
		/// Validates if the Addin assmebly is properly Loaded.
		/// </summary>
		internal static void VerifyComponentAssemblyLoaded()
		{
			if (!componentAssemblyLoaded.HasValue)
			{
				try
				{
					Assembly.Load("Janus.Windows.TimeLine.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=3d224c506c1d81fd");
					componentAssemblyLoaded = true;
				}
				catch
				{
					componentAssemblyLoaded = false;
				}
			}
			if (!componentAssemblyLoaded.Value)
			{
				throw new Exception("You are trying to open a control that is not granted by Janus license. Please check the Validation.txt file in the TimeLine Design directory to obtain the trial version or upgrade to the full version of the control.");
			} 
		}

  
	}
}
