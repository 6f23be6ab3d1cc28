/*
 * Saves the control's appearance into a layout and restores it. SaveAppearanceProperties writes each
 * setting only when it differs from its default. LoadAppearanceProperties reads every key back and
 * uses that same default when the key is absent, so the two methods must agree on keys and
 * defaults. CurrentLayout swaps the attached TimeLineLayout and calls LoadCurrentLayout, which
 * either clears the control or deserializes the stored layout data and rebinds to the layout's
 * data source. CurrentItem moves focus to an item and HighlightCurrentTime toggles a flag and
 * repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	[Designer("Janus.Windows.TimeLine.Design.TimeLineDesigner, Janus.Windows.TimeLine.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	public partial class TimeLine : ScrollableBase, IFormatStyleOwner, IHourRangeContainer, DropDownOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, Janus.Data.ISupportFilterEditor, System.Configuration.IPersistComponentSettings
	{
		/// <summary>
		/// Writes only values that differ from their defaults, which keeps layouts small. Each test
		/// here mirrors the fallback passed in LoadLayoutProperties. For example, a group indent of
		/// 20 or a border style of SunkenLight3D writes nothing and reads back as that same value.
		/// A new setting needs a key here and a read with the same key and default there.
		/// </summary>
		private void SaveAppearanceProperties(JanusLayoutWriter writer)
		{
			if (ShouldSerializeBackColor())
			{
				writer.AddValue(global::a.apr("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), BackColor);
			}
			if (ShouldSerializeBlendColor())
			{
				writer.AddValue(global::a.apr("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), blendColor);
			}
			if (ShouldSerializeGridLineColor())
			{
				writer.AddValue(global::a.apr("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), gridLineColor);
			}
			if (ShouldSerializeGroupRowsFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒰᓛᓘᓞᓙᒻᓘᓠᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), groupRowFormatStyle);
			}
			if (ShouldSerializeItemsBarFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒲᓝᓎᓖᓜᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), itemsBarFormatStyle);
			}
			if (ShouldSerializeItemsFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒲᓝᓎᓖᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), itemFormatStyle);
			}
			if (ShouldSerializeItemsEstimatedBarFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), itemsEstimatedBarFormatStyle);
			}
			if (ShouldSerializeLowerScaleTierFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒵᓘᓠᓎᓛᒼᓌᓊᓕᓎᒽᓒᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), lowerScaleTierFormatStyle);
			}
			if (ShouldSerializeUpperScaleTiersFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒾᓙᓙᓎᓛᒼᓌᓊᓕᓎᒽᓒᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), upperScaleTiersFormatStyle);
			}
			// These three styles are tested through their own ShouldSerialize method rather than a
			// control-level one, but they are stored and reloaded the same way as the other format
			// styles.
			if (workingTimeFormatStyle.ShouldSerialize())
			{
				writer.AddValue(global::a.apr("ᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), workingTimeFormatStyle);
			}
			if (backgroundFormatStyle.ShouldSerialize())
			{
				writer.AddValue(global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), backgroundFormatStyle);
			}
			if (headerFormatStyle.ShouldSerialize())
			{
				writer.AddValue(global::a.apr("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), headerFormatStyle);
			}
			if (ShouldSerializeScrollBarStyle())
			{
				writer.AddValue(global::a.apr("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), ScrollBarStyle);
			}
			if (ShouldSerializeSelectedFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), selectedFormatStyle);
			}
			if (ShouldSerializeSelectedInactiveFormatStyle())
			{
				writer.AddValue(global::a.apr("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), inactiveFormatStyle);
			}
			if (BackgroundImage != null)
			{
				writer.AddValue(global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), BackgroundImage);
			}
			if (backgroundImageDrawMode != BackgroundImageDrawMode.Stretch)
			{
				writer.AddValue(global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), backgroundImageDrawMode);
			}
			if (BorderStyle != BorderStyle.SunkenLight3D)
			{
				writer.AddValue(global::a.apr("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), BorderStyle);
			}
			// The defaults tested here (255, Opaque, the enum defaults, 0 and -1) are the same
			// values the load side falls back to, so an omitted entry round-trips to its default.
			if (alphaLevel != 255)
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊ"), alphaLevel);
			}
			if (backgroundAlphaMode != AlphaMode.Opaque)
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), backgroundAlphaMode);
			}
			if (defaultBackColorAlphaMode != default(AlphaMode))
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), defaultBackColorAlphaMode);
			}
			if (defaultBlend != 0f)
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), defaultBlend);
			}
			if (defaultForeColorAlphaMode != default(AlphaMode))
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), defaultForeColorAlphaMode);
			}
			if (defaultItemsImageIndex != -1)
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᓜᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), defaultItemsImageIndex);
			}
			// The key string is written only when it has characters, so an empty key leaves the
			// entry out of the layout entirely.
			if (defaultItemsImageKey.Length > 0)
			{
				writer.AddValue(global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᓜᒲᓖᓊᓐᓎᒴᓎᓢ"), defaultItemsImageKey);
			}
			if (groupIndent != 20)
			{
				writer.AddValue(global::a.apr("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝ"), groupIndent);
			}
			if (expandBoxStyle != default(ExpandBoxStyle))
			{
				writer.AddValue(global::a.apr("ᒰᓛᓘᓞᓙᒮᓡᓙᓊᓗᓍᒫᓘᓡᒼᓝᓢᓕᓎ"), expandBoxStyle);
			}
			if (expandImage != null)
			{
				writer.AddValue(global::a.apr("ᒮᓡᓙᓊᓗᓍᒰᓕᓢᓙᓑ"), expandImage);
			}
			if (collapseImage != null)
			{
				writer.AddValue(global::a.apr("ᒬᓘᓕᓕᓊᓙᓜᓎᒰᓕᓢᓙᓑ"), collapseImage);
			}
			if (appearance != Appearance.Light3D)
			{
				writer.AddValue(global::a.apr("ᒱᓎᓊᓍᓎᓛᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"), appearance);
			}
			if (itemsLineStyle != default(ItemsLineStyle))
			{
				writer.AddValue(global::a.apr("ᒲᓝᓎᓖᓜᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), itemsLineStyle);
			}
			if (gridLineStyle != default(GridLineStyle))
			{
				writer.AddValue(global::a.apr("ᒰᓛᓒᓍᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), gridLineStyle);
			}
			if (gridLines != GridLines.None)
			{
				writer.AddValue(global::a.apr("ᒰᓛᓒᓍᒵᓒᓗᓎᓜ"), gridLines);
			}
			if (!FlatBorderColor.IsEmpty)
			{
				writer.AddValue(global::a.apr("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), FlatBorderColor);
			}
			// The test reads the MaximumLabelLength property, but the value written is the field
			// aeb, which the load side assigns directly.
			if (MaximumLabelLength != -1)
			{
				writer.AddValue(global::a.apr("ᒶᓊᓡᓒᓖᓞᓖᒵᓊᓋᓎᓕᓀᓒᓍᓝᓑ"), aeb);
			}
			// ShowItemsDurationBar is read back with a fallback of true, so only false is stored.
			// The estimated-duration bar falls back to false, so only true is stored.
			if (!ShowItemsDurationBar)
			{
				writer.AddValue(global::a.apr("ᒼᓑᓘᓠᒲᓝᓎᓖᓜᒭᓞᓛᓊᓝᓒᓘᓗᒫᓊᓛ"), showItemsDurationBar);
			}
			if (ShowItemsEstimatedDurationBar)
			{
				writer.AddValue(global::a.apr("ᒼᓑᓘᓠᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒭᓞᓛᓊᓝᓒᓘᓗᒫᓊᓛ"), showItemsEstimatedDurationBar);
			}
			// showLabel follows the same pattern: it is written only when false and read back with a
			// fallback of true.
			if (!showLabel)
			{
				writer.AddValue(global::a.apr("ᒼᓑᓘᓠᒵᓊᓋᓎᓕ"), showLabel);
			}
			if (ThemedAreas != ThemedArea.All)
			{
				writer.AddValue(global::a.apr("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), ThemedAreas);
			}
			if (ShouldSerializeWatermarkImage())
			{
				writer.AddValue(global::a.apr("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), watermarkImage);
			}
			// Font is compared by value with DefaultFont. On load, DefaultFont is the
			// fallback, so a layout without this entry resets the font to the default.
			if (!Font.Equals(DefaultFont))
			{
				writer.AddValue(global::a.apr("ᒯᓘᓗᓝ"), Font);
			}
			if (VisualStyle != VisualStyle.Standard)
			{
				writer.AddValue(global::a.apr("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), VisualStyle);
			}
			// Whether VisualStyleAreas is written depends on its own ShouldSerialize() check. On load, the same
			// key is deserialized into themedAreasStyle rather than assigned through the property.
			if (VisualStyleAreas.ShouldSerialize())
			{
				writer.AddValue(global::a.apr("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), VisualStyleAreas);
			}
			if (OfficeColorScheme != OfficeColorScheme.Default)
			{
				writer.AddValue(global::a.apr("ᒸᓏᓏᓒᓌᓎᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"), OfficeColorScheme);
			}
			if (!OfficeCustomColor.IsEmpty)
			{
				writer.AddValue(global::a.apr("ᒸᓏᓏᓒᓌᓎᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"), OfficeCustomColor);
			}
			if (OfficeScrollBarStyle != default(OfficeScrollBarStyle))
			{
				writer.AddValue(global::a.apr("ᒸᓏᓏᓒᓌᓎᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), OfficeScrollBarStyle);
			}
		}

		/// <summary>
		/// Resets the style before deserializing into it, so properties missing from the layout
		/// return to their defaults. Without the reset, they would keep values from the previously
		/// loaded layout. The existing style object is filled in place, not replaced.
		/// </summary>
		private void LoadFormatStyle(JanusLayoutReader reader, string name, TimeLineFormatStyle style)
		{
			style.Reset();
			reader.DeserializeObject(name, style);
		}

		/// <summary>
		/// Restores every value written by SaveLayoutProperties, passing the matching default as
		/// fallback. Most values are assigned to fields directly. BackgroundImage, BorderStyle,
		/// BackColor, FlatBorderColor, ThemedAreas, Font, VisualStyle and the Office settings go
		/// through their property setters. ApplyVisualStyleChange() is called last, after every value has been assigned.
		/// </summary>
		private void LoadAppearanceProperties(JanusLayoutReader reader)
		{
			LoadFormatStyle(reader, global::a.apr("ᒰᓛᓘᓞᓙᒻᓘᓠᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), groupRowFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒲᓝᓎᓖᓜᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), itemsBarFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒲᓝᓎᓖᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), itemFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), itemsEstimatedBarFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒵᓘᓠᓎᓛᒼᓌᓊᓕᓎᒽᓒᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), lowerScaleTierFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒾᓙᓙᓎᓛᒼᓌᓊᓕᓎᒽᓒᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), upperScaleTiersFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), selectedFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), inactiveFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), workingTimeFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), backgroundFormatStyle);
			LoadFormatStyle(reader, global::a.apr("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), headerFormatStyle);
			// Images fall back to null, so loading a layout without a background image clears any
			// image currently shown.
			BackgroundImage = (Image)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), typeof(Image), null);
			backgroundImageDrawMode = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), typeof(BackgroundImageDrawMode), BackgroundImageDrawMode.Stretch);
			BorderStyle = (BorderStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), typeof(BorderStyle), BorderStyle.SunkenLight3D);
			alphaLevel = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊ"), typeof(int), 255);
			backgroundAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof(AlphaMode), AlphaMode.Opaque);
			defaultBackColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof(AlphaMode), AlphaMode.Empty);
			defaultBlend = (float)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), typeof(float), 0f);
			defaultForeColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof(AlphaMode), AlphaMode.Empty);
			defaultItemsImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᓜᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			defaultItemsImageKey = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᓜᒲᓖᓊᓐᓎᒴᓎᓢ"), typeof(string), global::a.apr(""));
			groupIndent = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝ"), typeof(int), 20);
			collapseImage = (Image)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒬᓘᓕᓕᓊᓙᓜᓎᒰᓕᓢᓙᓑ"), typeof(Image), null);
			expandImage = (Image)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒮᓡᓙᓊᓗᓍᒰᓕᓢᓙᓑ"), typeof(Image), null);
			expandBoxStyle = (ExpandBoxStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒰᓛᓘᓞᓙᒮᓡᓙᓊᓗᓍᒫᓘᓡᒼᓝᓢᓕᓎ"), typeof(ExpandBoxStyle), ExpandBoxStyle.UseDefault);
			appearance = (Appearance)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒱᓎᓊᓍᓎᓛᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"), typeof(Appearance), Appearance.Light3D);
			itemsLineStyle = (ItemsLineStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒲᓝᓎᓖᓜᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), typeof(ItemsLineStyle), ItemsLineStyle.None);
			gridLineStyle = (GridLineStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒰᓛᓒᓍᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), typeof(GridLineStyle), GridLineStyle.SmallDots);
			gridLines = (GridLines)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒰᓛᓒᓍᒵᓒᓗᓎᓜ"), typeof(GridLines), GridLines.None);
			aeb = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒶᓊᓡᓒᓖᓞᓖᒵᓊᓋᓎᓕᓀᓒᓍᓝᓑ"), typeof(int), -1);
			BackColor = (Color)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), typeof(Color), SystemColors.Window);
			blendColor = (Color)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
			gridLineColor = (Color)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
			showItemsDurationBar = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒼᓑᓘᓠᒲᓝᓎᓖᓜᒭᓞᓛᓊᓝᓒᓘᓗᒫᓊᓛ"), typeof(bool), true);
			showItemsEstimatedDurationBar = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒼᓑᓘᓠᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒭᓞᓛᓊᓝᓒᓘᓗᒫᓊᓛ"), typeof(bool), false);
			FlatBorderColor = (Color)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
			showLabel = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒼᓑᓘᓠᒵᓊᓋᓎᓕ"), typeof(bool), true);
			ThemedAreas = (ThemedArea)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), typeof(ThemedArea), ThemedArea.All);
			Font = (Font)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒯᓘᓗᓝ"), typeof(Font), DefaultFont);
			// The scroll bar style and watermark image are reset and then filled in place, like
			// the format styles above.
			ScrollBarStyle.Reset();
			reader.DeserializeObject(global::a.apr("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), ScrollBarStyle);
			ResetWatermarkImage();
			reader.DeserializeObject(global::a.apr("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), watermarkImage);
			reader.DeserializeObject(global::a.apr("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), themedAreasStyle);
			VisualStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), typeof(VisualStyle), VisualStyle.Standard);
			OfficeColorScheme = (OfficeColorScheme)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒸᓏᓏᓒᓌᓎᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"), typeof(OfficeColorScheme), OfficeColorScheme.Default);
			OfficeCustomColor = (Color)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒸᓏᓏᓒᓌᓎᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
			OfficeScrollBarStyle = (OfficeScrollBarStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.apr("ᒸᓏᓏᓒᓌᓎᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), typeof(OfficeScrollBarStyle), OfficeScrollBarStyle.Dark);
			ApplyVisualStyleChange();
		}

		/// <summary>
		/// Assigning the value already held does nothing. A change stores the flag, calls UpdateUpdateTimer() and
		/// repaints the whole control.
		/// </summary>
		[Description("Specifies whether the current date-time will be highlighted")]
		[DefaultValue(false)]
		public bool HighlightCurrentTime
		{
			get
			{
				return highlightCurrentTime;
			}
			set
			{
				if (highlightCurrentTime != value)
				{
					highlightCurrentTime = value;
					UpdateUpdateTimer();
					Invalidate();
				}
			}
		}

		[Browsable(false)]
		[DefaultValue((string)null)]
		public TimeLineItem CurrentItem
		{
			get
			{
				return currentItem;
			}
			set
			{
				// Null is allowed and clears the current item. Any other item must be contained in
				// items, or an ArgumentException is thrown before any state changes.
				if (value != null && !items.Contains(value))
				{
					throw new ArgumentException(global::a.apr("ᒽᓑᓎᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓒᓗᒉᓝᓑᓎᒉᒲᓝᓎᓖᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗ"));
				}
				// Focus moves to the Items zone and focusedRow is cleared before the new item is stored,
				// so focusedRow never keeps a value from the previous item.
				SetFocusZone(FocusZone.Items);
				focusedRow = null;
				currentItem = value;
				// For a non-null item, the control scrolls to it and calls SelectItemAlone(value). Only then is
				// focusedRow computed from the item's location, with X and Y truncated to int.
				if (value != null)
				{
					EnsureVisible(value);
					SelectItemAlone(value);
				}
				if (value != null)
				{
					focusedRow = _RowAtPoint((int)value.itemBounds.Location.X, (int)value.itemBounds.Location.Y);
					// This early return skips the Invalidate below, so the explicit repaint
					// happens only when the current item is cleared.
					return;
				}
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DefaultValue((string)null)]
		public TimeLineLayout CurrentLayout
		{
			get
			{
				return currentLayout;
			}
			set
			{
				// A layout must pass two checks before anything changes: arm() must return this
				// control, and a() must be true. Otherwise an InvalidOperationException is thrown.
				// Null skips both checks and detaches the current layout.
				if (value != null && value.GetTimeLine() != this)
				{
					throw new InvalidOperationException(global::a.apr("ᒽᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓖᓞᓜᓝᒉᓋᓎᓕᓘᓗᓐᒉᓝᓘᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕ"));
				}
				if (value != null && !value.IsResolvable)
				{
					throw new InvalidOperationException(global::a.apr("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));
				}
				if (currentLayout != value)
				{
					// A handler of the changing event can set Cancel. The old layout then stays
					// attached and no other state changes.
					CancelEventArgs e = new CancelEventArgs(false);
					OnCurrentLayoutChanging(e);
					if (e.Cancel)
					{
						return;
					}
					// The old layout is detached by setting its ParentTimeLine to null and clearing its
					// isCurrent flag before the new layout is attached.
					if (currentLayout != null)
					{
						currentLayout.ParentTimeLine = null;
						currentLayout.isCurrent = false;
					}
					currentLayout = value;
					if (currentLayout != null)
					{
						currentLayout.ParentTimeLine = this;
					}
					// While isInitializing is set, the new layout is only attached: LoadCurrentLayout and InvalidateTimescaleAndRows()
					// are skipped, and no changed event is raised.
					if (isInitializing)
					{
						return;
					}
					LoadCurrentLayout();
					InvalidateTimescaleAndRows();
				}
			}
		}

		/// <summary>
		/// Records currentLayout in lastLoadedLayout, then obtains a layout from currentLayout through GetMergedLayout(). With no layout or an
		/// empty layout string, it passes a new empty reader to ReadLayout and calls SetDataConnection with a null data
		/// source and an empty binding member. Otherwise it deserializes the stored data into this
		/// control and binds to the attached layout's DataSource and DataMember.
		/// OnCurrentLayoutChanged is raised on both paths; OnLayoutLoad is raised only on the
		/// second, and only when isInitializing is false.
		/// </summary>
		private void LoadCurrentLayout()
		{
			lastLoadedLayout = currentLayout;
			TimeLineLayout layout = null;
			if (currentLayout != null)
			{
				layout = currentLayout.GetMergedLayout();
			}
			if (layout == null || layout.LayoutString == global::a.apr(""))
			{
				ReadLayout(new JanusLayoutReader(), default(PersistenceMode));
				SetDataConnection((object)null, new System.Windows.Forms.BindingMemberInfo(global::a.apr("")), true);
			}
			else
			{
				JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
				// The lookup can return null when the layout holds no entry under either key. ApplyLoadedLayout()
				// still runs first, and the data binding below is still applied.
				PropertyValue layoutData = reader[global::a.apr("ᒽᓒᓖᓎᒵᓒᓗᓎᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊ")];
				// GetLayout, which Update uses, stores the state under "Layout", as LoadLayout reads it.
				if (layoutData == null)
					layoutData = reader["Layout"];
				ApplyLoadedLayout();
				if (layoutData != null)
				{
					layoutData.DeserializeObject(this);
				}
				SetDataConnection(currentLayout.DataSource, new System.Windows.Forms.BindingMemberInfo(currentLayout.DataMember), true);
				if (!isInitializing)
				{
					OnLayoutLoad(EventArgs.Empty);
				}
			}
			OnCurrentLayoutChanged(EventArgs.Empty);
		}
	}
}
