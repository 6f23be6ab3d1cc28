using System;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// The printing
		/// </summary>
		private JNSCD printing;
		/// <summary>
		/// The print layout
		/// </summary>
		private JNSCD printLayout;
		/// <summary>
		/// The temporary rows.
		/// </summary>
		private JNSO _tempRows;

		// From GridEX.Dispose (GridEX.cs):
		private void DisposePrinting()
		{
			if (this.printing != null)
				this.printing.Dispose();
			this.printing = null;
		}
	}
}
