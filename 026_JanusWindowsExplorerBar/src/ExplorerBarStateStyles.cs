using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Holds the format styles used to draw an element in its different states: normal, hot, selected, pressed
	/// and disabled. A style that is not set is created empty on first use.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ExplorerBarStateStyles : IJanusXmlLayoutsSupport
	{
		#region Private Members

		internal ExplorerBarElement owner;
		private ExplorerBarFormatStyle formatStyle;
		private ExplorerBarFormatStyle hotFormatStyle;
		private ExplorerBarFormatStyle selectedFormatStyle;
		private ExplorerBarFormatStyle pressedFormatStyle;
		private ExplorerBarFormatStyle disabledFormatStyle;

		#endregion

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Reset();
			this.DeserializeStyle(reader, "FormatStyle", this.FormatStyle);
			this.DeserializeStyle(reader, "HotFormatStyle", this.HotFormatStyle);
			this.DeserializeStyle(reader, "SelectedFormatStyle", this.SelectedFormatStyle);
			this.DeserializeStyle(reader, "PressedFormatStyle", this.PressedFormatStyle);
			this.DeserializeStyle(reader, "DisabledFormatStyle", this.DisabledFormatStyle);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			this.SerializeStyle(writer, "FormatStyle", this.formatStyle);
			this.SerializeStyle(writer, "HotFormatStyle", this.hotFormatStyle);
			this.SerializeStyle(writer, "SelectedFormatStyle", this.selectedFormatStyle);
			this.SerializeStyle(writer, "PressedFormatStyle", this.pressedFormatStyle);
			this.SerializeStyle(writer, "DisabledFormatStyle", this.disabledFormatStyle);
		}

		private void DeserializeStyle(JanusLayoutReader reader, string name, ExplorerBarFormatStyle style)
		{
			PropertyValue value = reader[name];
			if (value != null)
			{
				value.DeserializeObject(style);
			}
		}

		private void SerializeStyle(JanusLayoutWriter writer, string name, ExplorerBarFormatStyle style)
		{
			if (style != null && style.ShouldSerialize())
			{
				writer.AddValue(name, style);
			}
		}

		#endregion

		#region Constructors

		internal ExplorerBarStateStyles(ExplorerBarElement owner, ExplorerBarFormatStyle formatStyle, ExplorerBarFormatStyle hotFormatStyle, ExplorerBarFormatStyle selectedFormatStyle)
		{
			this.owner = owner;
			this.formatStyle = formatStyle;
			this.hotFormatStyle = hotFormatStyle;
			this.selectedFormatStyle = selectedFormatStyle;
		}

		internal ExplorerBarStateStyles(ExplorerBarElement owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// A copy of baseStyles whose styles are copies too, with no owner.
		/// </summary>
		internal ExplorerBarStateStyles(ExplorerBarStateStyles baseStyles)
		{
			this.formatStyle = new ExplorerBarFormatStyle(baseStyles.FormatStyle);
			this.hotFormatStyle = new ExplorerBarFormatStyle(baseStyles.HotFormatStyle);
			this.selectedFormatStyle = new ExplorerBarFormatStyle(baseStyles.SelectedFormatStyle);
			this.pressedFormatStyle = new ExplorerBarFormatStyle(baseStyles.PressedFormatStyle);
			this.disabledFormatStyle = new ExplorerBarFormatStyle(baseStyles.DisabledFormatStyle);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a new set where each state's style is this one's with the settings of the same state in
		/// styles laid over it.
		/// </summary>
		internal ExplorerBarStateStyles GetUpdatedStyles(ExplorerBarStateStyles styles)
		{
			ExplorerBarStateStyles result = new ExplorerBarStateStyles(this);
			if (styles == null)
			{
				return result;
			}
			result.formatStyle = result.FormatStyle.GetUpdatedStyle(styles.FormatStyle);
			result.hotFormatStyle = result.HotFormatStyle.GetUpdatedStyle(styles.HotFormatStyle);
			result.selectedFormatStyle = result.SelectedFormatStyle.GetUpdatedStyle(styles.SelectedFormatStyle);
			result.pressedFormatStyle = result.PressedFormatStyle.GetUpdatedStyle(styles.PressedFormatStyle);
			result.disabledFormatStyle = result.DisabledFormatStyle.GetUpdatedStyle(styles.DisabledFormatStyle);
			return result;
		}

		/// <summary>
		/// Releases the brushes and fonts the styles cached while painting.
		/// </summary>
		internal void ReleaseCachedResources()
		{
			foreach (ExplorerBarFormatStyle style in new ExplorerBarFormatStyle[] { this.formatStyle, this.hotFormatStyle, this.selectedFormatStyle, this.pressedFormatStyle, this.disabledFormatStyle })
			{
				if (style != null)
				{
					style.Dispose();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			this.FormatStyle.Reset();
			this.HotFormatStyle.Reset();
			this.SelectedFormatStyle.Reset();
			this.PressedFormatStyle.Reset();
			this.DisabledFormatStyle.Reset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			return (this.formatStyle != null && this.formatStyle.ShouldSerialize())
				|| (this.hotFormatStyle != null && this.hotFormatStyle.ShouldSerialize())
				|| (this.selectedFormatStyle != null && this.selectedFormatStyle.ShouldSerialize())
				|| (this.pressedFormatStyle != null && this.pressedFormatStyle.ShouldSerialize())
				|| (this.disabledFormatStyle != null && this.disabledFormatStyle.ShouldSerialize());
		}

		#endregion

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarFormatStyle FormatStyle
		{
			get
			{
				if (this.formatStyle == null)
				{
					this.formatStyle = new ExplorerBarFormatStyle(this.owner);
				}
				return this.formatStyle;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarFormatStyle HotFormatStyle
		{
			get
			{
				if (this.hotFormatStyle == null)
				{
					this.hotFormatStyle = new ExplorerBarFormatStyle(this.owner);
				}
				return this.hotFormatStyle;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarFormatStyle SelectedFormatStyle
		{
			get
			{
				if (this.selectedFormatStyle == null)
				{
					this.selectedFormatStyle = new ExplorerBarFormatStyle(this.owner);
				}
				return this.selectedFormatStyle;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarFormatStyle PressedFormatStyle
		{
			get
			{
				if (this.pressedFormatStyle == null)
				{
					this.pressedFormatStyle = new ExplorerBarFormatStyle(this.owner);
				}
				return this.pressedFormatStyle;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarFormatStyle DisabledFormatStyle
		{
			get
			{
				if (this.disabledFormatStyle == null)
				{
					this.disabledFormatStyle = new ExplorerBarFormatStyle(this.owner);
				}
				return this.disabledFormatStyle;
			}
		}

		#endregion
	}
}
