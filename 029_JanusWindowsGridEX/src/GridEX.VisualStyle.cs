// The grid's visual style: set on the grid or taken from a colour scheme of a VisualStyleManager.
using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		private VisualStyle visualStyle = VisualStyle.Standard;
		private Office2007ColorScheme office2007ColorScheme = Office2007ColorScheme.Default;
		private Color office2007CustomColor = Color.Empty;
		private VisualStyleManager visualStyleManager;
		private string colorScheme;

		// The colour scheme of the VisualStyleManager named by ColorScheme, or its default one.
		private JanusColorScheme ActiveColorScheme
		{
			get
			{
				if (this.visualStyleManager == null)
					return null;
				string name = string.IsNullOrEmpty(this.colorScheme) ? this.visualStyleManager.DefaultColorScheme : this.colorScheme;
				return string.IsNullOrEmpty(name) ? null : this.visualStyleManager.ColorSchemes[name];
			}
		}

		[Category("Appearance")]
		[DefaultValue(VisualStyle.Standard)]
		[Description("Specifies the appearance of the control.")]
		public VisualStyle VisualStyle
		{
			get
			{
				JanusColorScheme scheme = this.ActiveColorScheme;
				return scheme != null ? scheme.VisualStyle : this.visualStyle;
			}
			set
			{
				if (!Enum.IsDefined(typeof(VisualStyle), value))
					throw new InvalidEnumArgumentException();
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					this.OnVisualStyleChanged();
				}
			}
		}

		[Category("Appearance")]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get
			{
				JanusColorScheme scheme = this.ActiveColorScheme;
				return scheme != null ? scheme.Office2007ColorScheme : this.office2007ColorScheme;
			}
			set
			{
				if (!Enum.IsDefined(typeof(Office2007ColorScheme), value))
					throw new InvalidEnumArgumentException();
				if (this.office2007ColorScheme != value)
				{
					this.office2007ColorScheme = value;
					this.OnVisualStyleChanged();
				}
			}
		}

		public bool ShouldSerializeOffice2007ColorScheme()
		{
			return this.office2007ColorScheme != Office2007ColorScheme.Default;
		}

		[Category("Appearance")]
		[Description("Represents the base color used when the Office2007ColorScheme property is set to Custom.")]
		public Color Office2007CustomColor
		{
			get
			{
				JanusColorScheme scheme = this.ActiveColorScheme;
				return scheme != null ? scheme.Office2007CustomColor : this.office2007CustomColor;
			}
			set
			{
				if (this.office2007CustomColor != value)
				{
					this.office2007CustomColor = value;
					this.OnVisualStyleChanged();
				}
			}
		}

		public bool ShouldSerializeOffice2007CustomColor()
		{
			return !this.office2007CustomColor.IsEmpty;
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("Represents the VisualStyleManager that defines the appearance of the control.")]
		public VisualStyleManager VisualStyleManager
		{
			get { return this.visualStyleManager; }
			set
			{
				if (this.visualStyleManager != value)
				{
					if (this.visualStyleManager != null)
						this.visualStyleManager.ColorSchemeChanged -= this.OnColorSchemeChanged;
					this.visualStyleManager = value;
					if (this.visualStyleManager != null)
						this.visualStyleManager.ColorSchemeChanged += this.OnColorSchemeChanged;
					this.OnVisualStyleChanged();
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
		public string ColorScheme
		{
			get { return this.colorScheme; }
			set
			{
				if (this.colorScheme != value)
				{
					this.colorScheme = value;
					this.OnVisualStyleChanged();
				}
			}
		}

		private void OnColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			this.OnVisualStyleChanged();
		}

		// The areas are drawn again with the new style.
		private void OnVisualStyleChanged()
		{
			if (this.controlStyle != null)
				this.controlStyle.RefreshStyles();
			if (this.editorsControlStyle != null)
				this.editorsControlStyle.RefreshStyles();
			this.Invalidate(true);
		}
	}
}
