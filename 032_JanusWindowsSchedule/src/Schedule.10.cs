using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// Gets or sets the color of the line drawn around the appointments.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the line drawn around the appointments.")]
		public Color AppointmentOutLineColor
		{
			get { return this.pf; }
			set
			{
				if (this.pf != value)
				{
					this.pf = value;
					this.Invalidate(true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppointmentOutLineColor()
		{
			return this.pf != Color.Black;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAppointmentOutLineColor()
		{
			this.AppointmentOutLineColor = Color.Black;
		}

		/// <summary>
		/// Gets or sets the color of the grid lines between the hours; empty takes the color of the visual style.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the grid lines.")]
		public Color GridLineColor
		{
			get { return this.lm; }
			set
			{
				if (this.lm != value)
				{
					this.lm = value;
					this.Invalidate(true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridLineColor()
		{
			return !this.lm.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGridLineColor()
		{
			this.GridLineColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the light grid lines between the half hours; empty takes the color of the visual style.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the light grid lines.")]
		public Color GridLineColorLight
		{
			get { return this.ln; }
			set
			{
				if (this.ln != value)
				{
					this.ln = value;
					this.Invalidate(true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridLineColorLight()
		{
			return !this.ln.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGridLineColorLight()
		{
			this.GridLineColorLight = Color.Empty;
		}
	}
}
