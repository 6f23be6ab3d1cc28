/*
 * A ButtonCommand variant that reports CommandType.StatusBarPanel and adds panel settings:
 * behavior, autosize mode, width, and text and image alignment. Each setter stores the new value
 * and calls OnPropertyChanged with the property name only when it differs from the current one, so
 * assigning the same value raises nothing.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon;

[DefaultProperty("Text")]
public class StatusBarPanel : ButtonCommand
{
	private StatusBarPanelAutoSize autoSize;

	/// <summary>
	/// Internal code that writes this field directly bypasses the Width setter and its change
	/// notification.
	/// </summary>
	internal int panelWidth = 100;

	private HorizontalAlignment textAlignment;

	private HorizontalAlignment imageAlignment;

	private PanelBehavior panelBehavior;

	internal override CommandType CommandType => CommandType.StatusBarPanel;

	[Description("Specifies the appearance and behavior of the StatusBarPanel")]
	[DefaultValue(PanelBehavior.Button)]
	public PanelBehavior PanelBehavior
	{
		get
		{
			return panelBehavior;
		}
		set
		{
			if (panelBehavior != value)
			{
				panelBehavior = value;
				OnPropertyChanged("PanelBehavior");
			}
		}
	}

	[Description("Indicates whether the status bar panel is autosized.")]
	[DefaultValue(StatusBarPanelAutoSize.None)]
	[Localizable(false)]
	public StatusBarPanelAutoSize AutoSize
	{
		get
		{
			return autoSize;
		}
		set
		{
			if (autoSize != value)
			{
				autoSize = value;
				OnPropertyChanged("AutoSize");
			}
		}
	}

	[Localizable(true)]
	[Description("Represents the width of the status bar panel whithin the UIStatusBar control.")]
	[DefaultValue(100)]
	public int Width
	{
		get
		{
			return panelWidth;
		}
		// No range check is made, so zero or negative widths are stored as given.
		set
		{
			if (panelWidth != value)
			{
				panelWidth = value;
				OnPropertyChanged("Width");
			}
		}
	}

	[Description("Determines the horizontal alignment of the text.")]
	[DefaultValue(HorizontalAlignment.Left)]
	public HorizontalAlignment TextAlignment
	{
		get
		{
			return textAlignment;
		}
		set
		{
			if (textAlignment != value)
			{
				textAlignment = value;
				OnPropertyChanged("TextAlignment");
			}
		}
	}

	[Description("Determines the horizontal alignment of the image.")]
	[DefaultValue(HorizontalAlignment.Left)]
	public HorizontalAlignment ImageAlignment
	{
		get
		{
			return imageAlignment;
		}
		set
		{
			if (imageAlignment != value)
			{
				imageAlignment = value;
				OnPropertyChanged("ImageAlignment");
			}
		}
	}

	/// <summary>
	/// Restores the values declared by the DefaultValue attributes after the base reset, writing
	/// the fields directly so no property-change notifications are raised.
	/// </summary>
	internal override void InitializeFields()
	{
		base.InitializeFields();
		panelBehavior = PanelBehavior.Button;
		panelWidth = 100;
		textAlignment = HorizontalAlignment.Left;
		imageAlignment = HorizontalAlignment.Left;
	}
}
