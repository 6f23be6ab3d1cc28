// The format styles of a ButtonBar element for each state (normal, hot, selected, pressed,
// disabled), which ButtonBar.cs, its slices, ButtonBarGroup and ButtonBarItem use.
// Merging lays another element's state styles over these ones, the set values winning.
using System;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ButtonBarStateStyles : IJanusXmlLayoutsSupport
	{
		private IFormatStyleOwner owner;
		private ButtonBarFormatStyle formatStyle;
		private ButtonBarFormatStyle hotFormatStyle;
		private ButtonBarFormatStyle selectedFormatStyle;
		private ButtonBarFormatStyle pressedFormatStyle;
		private ButtonBarFormatStyle disabledFormatStyle;

		internal ButtonBarStateStyles(IFormatStyleOwner owner, ButtonBarFormatStyle formatStyle, ButtonBarFormatStyle hotFormatStyle, ButtonBarFormatStyle selectedFormatStyle)
		{
			this.owner = owner;
			this.formatStyle = formatStyle ?? new ButtonBarFormatStyle(owner);
			this.hotFormatStyle = hotFormatStyle ?? new ButtonBarFormatStyle(owner);
			this.selectedFormatStyle = selectedFormatStyle ?? new ButtonBarFormatStyle(owner);
			this.pressedFormatStyle = new ButtonBarFormatStyle(owner);
			this.disabledFormatStyle = new ButtonBarFormatStyle(owner);
		}

		internal ButtonBarStateStyles(ButtonBarStateStyles baseStyles)
		{
			this.owner = baseStyles.owner;
			this.formatStyle = new ButtonBarFormatStyle(baseStyles.formatStyle);
			this.hotFormatStyle = new ButtonBarFormatStyle(baseStyles.hotFormatStyle);
			this.selectedFormatStyle = new ButtonBarFormatStyle(baseStyles.selectedFormatStyle);
			this.pressedFormatStyle = new ButtonBarFormatStyle(baseStyles.pressedFormatStyle);
			this.disabledFormatStyle = new ButtonBarFormatStyle(baseStyles.disabledFormatStyle);
		}

		private ButtonBarStateStyles(IFormatStyleOwner owner, ButtonBarFormatStyle formatStyle, ButtonBarFormatStyle hotFormatStyle, ButtonBarFormatStyle selectedFormatStyle, ButtonBarFormatStyle pressedFormatStyle, ButtonBarFormatStyle disabledFormatStyle)
		{
			this.owner = owner;
			this.formatStyle = formatStyle;
			this.hotFormatStyle = hotFormatStyle;
			this.selectedFormatStyle = selectedFormatStyle;
			this.pressedFormatStyle = pressedFormatStyle;
			this.disabledFormatStyle = disabledFormatStyle;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarFormatStyle FormatStyle
		{
			get { return this.formatStyle; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarFormatStyle HotFormatStyle
		{
			get { return this.hotFormatStyle; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarFormatStyle SelectedFormatStyle
		{
			get { return this.selectedFormatStyle; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarFormatStyle PressedFormatStyle
		{
			get { return this.pressedFormatStyle; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarFormatStyle DisabledFormatStyle
		{
			get { return this.disabledFormatStyle; }
		}

		/// <summary>
		/// Returns new state styles with the values set in overrides laid over these ones.
		/// </summary>
		internal ButtonBarStateStyles Merge(ButtonBarStateStyles overrides)
		{
			if (overrides == null)
				return this;
			return new ButtonBarStateStyles(this.owner,
				this.formatStyle.Clone(overrides.formatStyle),
				this.hotFormatStyle.Clone(overrides.hotFormatStyle),
				this.selectedFormatStyle.Clone(overrides.selectedFormatStyle),
				this.pressedFormatStyle.Clone(overrides.pressedFormatStyle),
				this.disabledFormatStyle.Clone(overrides.disabledFormatStyle));
		}

		internal ButtonBarStateStyles Clone(ButtonBarStateStyles overrides)
		{
			return Merge(overrides);
		}

		internal ButtonBarStateStyles Combine(ButtonBarStateStyles overrides)
		{
			return Merge(overrides);
		}

		internal ButtonBarStateStyles GetCombinedStyle(ButtonBarStateStyles overrides)
		{
			return Merge(overrides);
		}

		public bool ShouldSerialize()
		{
			return this.formatStyle.ShouldSerialize() || this.hotFormatStyle.ShouldSerialize() ||
				this.selectedFormatStyle.ShouldSerialize() || this.pressedFormatStyle.ShouldSerialize() ||
				this.disabledFormatStyle.ShouldSerialize();
		}

		public void Reset()
		{
			this.formatStyle.Reset();
			this.hotFormatStyle.Reset();
			this.selectedFormatStyle.Reset();
			this.pressedFormatStyle.Reset();
			this.disabledFormatStyle.Reset();
		}

		public override string ToString()
		{
			return "";
		}

		#region IJanusXmlLayoutsSupport Members

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			if (this.formatStyle.ShouldSerialize())
				writer.AddValue("FormatStyle", this.formatStyle);
			if (this.hotFormatStyle.ShouldSerialize())
				writer.AddValue("HotFormatStyle", this.hotFormatStyle);
			if (this.selectedFormatStyle.ShouldSerialize())
				writer.AddValue("SelectedFormatStyle", this.selectedFormatStyle);
			if (this.pressedFormatStyle.ShouldSerialize())
				writer.AddValue("PressedFormatStyle", this.pressedFormatStyle);
			if (this.disabledFormatStyle.ShouldSerialize())
				writer.AddValue("DisabledFormatStyle", this.disabledFormatStyle);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			reader.DeserializeObject("FormatStyle", this.formatStyle);
			reader.DeserializeObject("HotFormatStyle", this.hotFormatStyle);
			reader.DeserializeObject("SelectedFormatStyle", this.selectedFormatStyle);
			reader.DeserializeObject("PressedFormatStyle", this.pressedFormatStyle);
			reader.DeserializeObject("DisabledFormatStyle", this.disabledFormatStyle);
		}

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

		#endregion
	}
}
