/*
 * Supplies the colour scheme and tab button images for one docking panel visual style. The
 * constructor fills a table of colour strings once, indexed by UISchemeElement value, and
 * GetSchemeValue(element) reads it back with unset entries as empty strings. The styling method ApplySchemeStyle builds image
 * paths with GetImagePath and hands them to the panel manager's GetSchemeImageUrl; a result is assigned only when
 * it is not empty.
 */
namespace Janus.Web.UI.Internal
{
    using Janus.Web.UI;
    using Janus.Web.UI.Dock;
    using System;
    using System.Drawing;

    internal class PanelSchemeProvider
    {
        private UIPanelManager manager;
        /// <summary>
        /// The visual style. Its numeric value picks the image path form and prefix, and its
        /// lowercase name is the skin name.
        /// </summary>
        protected PanelVisualStyle visualStyle;
        private string[] schemeValues;

        public PanelSchemeProvider(UIPanelManager manager, PanelVisualStyle visualStyle)
        {
            this.manager = manager;
            this.visualStyle = visualStyle;
            this.InitializeScheme();
        }

        /// <summary>
        /// Lowercases the enum name, so Office2007Blue gives office2007blue.
        /// </summary>
        private string GetStyleName()
        {
            return this.visualStyle.ToString().ToLower();
        }

        /// <summary>
        /// order chooses the dock or forms folder, and the style's numeric value minus 3 picks the
        /// path form. Example: a style with value 4, an element with value 17 and order true give
        /// index 1, so the prefix is _darker; 17 - 15 = 2 gives down, and the result is
        /// /dock_themes/_darkerdown.png.
        /// </summary>
        private string GetImagePath(bool order, UISchemeElement element)
        {
            string str = string.Empty;
            int index = ((int) this.visualStyle) - 3;
            if (index < 3)
            {
                string[] prefixes = new string[3];
                prefixes[0] = "darker_";
                prefixes[1] = "_darker";
                prefixes[2] = "_user_darker";
                string[] states = new string[] { "up", "up_hot", "down", "down_hot", "dropdown", "dropdown_hot" };
                if (order)
                {
                    str = "/dock_themes/";
                }
                else
                {
                    str = "/forms_themes/";
                }
                str = str + prefixes[index];
                // Element value minus 15 indexes the six states, so only element values 15 through
                // 20 fit the table.
                str = str + states[((int) element) - 15];
                return (str + ".png");
            }
            string[] fileName = new string[3];
            fileName[0] = "Image(Search=\"{0}";
            fileName[1] = "_{1}";
            fileName[2] = "_user_{0}_{1}\")";
            string[] stateNames = new string[] { "up", "up_hot", "down", "down_hot", "dropdown", "dropdown_hot" };
            // With order false, str stays empty, so this branch returns an empty string and the
            // caller assigns no image.
            if (order)
            {
                str = "$dock_themes$";
            }
            if (!string.IsNullOrEmpty(str))
            {
                str = string.Format(str + "{0}{1}", fileName[index - 3], stateNames[((int) element) - 15]);
                str = str + ".png";
            }
            return str;
        }

        /// <summary>
        /// The table is sized by the number of UISchemeElement names, so the enum needs at least 31
        /// names because index 30 is written; entries never set stay null. Most entries are a
        /// known-colour string or formula, while several join numbers and colours with |$
        /// separators in a fixed order.
        /// </summary>
        private void InitializeScheme()
        {
            this.schemeValues = new string[Enum.GetNames(typeof(UISchemeElement)).Length];
            this.schemeValues[0] = ColorUtils.SetKnownColor(KnownColor.Black);
            this.schemeValues[0x1d] = string.Format(ColorUtils.darken(ColorUtils.SetKnownColor(KnownColor.Black), 0.2), new object[0]);
            this.schemeValues[1] = ColorUtils.SetKnownColor(KnownColor.White);
            this.schemeValues[30] = string.Format(ColorUtils.darken(ColorUtils.SetKnownColor(KnownColor.White), 0.2), new object[0]);
            this.schemeValues[3] = ColorUtils.SetKnownColorFormula(KnownColor.Window);
            // For Office2007Blue only, a darkened formula of the same system colour is appended
            // straight onto the base formula with no separator. Entries 3 and 5 are darkened by
            // 0.1, and entries 6 and 4 by 0.07.
            if (this.visualStyle == PanelVisualStyle.Office2007Blue)
            {
                string[] values = this.schemeValues;
                values[3] = values[3] + string.Format(ColorUtils.darken(ColorUtils.SetKnownColorFormula(KnownColor.Window), 0.1), new object[0]);
            }
            this.schemeValues[5] = ColorUtils.SetKnownColorFormula(KnownColor.ButtonFace);
            if (this.visualStyle == PanelVisualStyle.Office2007Blue)
            {
                string[] values = this.schemeValues;
                values[5] = values[5] + string.Format(ColorUtils.darken(ColorUtils.SetKnownColorFormula(KnownColor.ButtonFace), 0.1), new object[0]);
            }
            this.schemeValues[6] = ColorUtils.SetKnownColorFormula(KnownColor.ButtonShadow);
            if (this.visualStyle == PanelVisualStyle.Office2007Blue)
            {
                string[] values = this.schemeValues;
                values[6] = values[6] + string.Format(ColorUtils.darken(ColorUtils.SetKnownColorFormula(KnownColor.ButtonShadow), 0.07), new object[0]);
            }
            this.schemeValues[4] = ColorUtils.SetKnownColorFormula(KnownColor.ControlDark);
            if (this.visualStyle == PanelVisualStyle.Office2007Blue)
            {
                string[] values = this.schemeValues;
                values[4] = values[4] + string.Format(ColorUtils.darken(ColorUtils.SetKnownColorFormula(KnownColor.ControlDark), 0.07), new object[0]);
            }
            this.schemeValues[2] = ColorUtils.SetKnownColorFormula(KnownColor.Control);
            this.schemeValues[7] = ColorUtils.SetKnownColorFormula(KnownColor.ControlDark);
            this.schemeValues[8] = ColorUtils.SetKnownColorFormula(KnownColor.Highlight);
            this.schemeValues[9] = "0|$" + ColorUtils.SetKnownColor(KnownColor.Control);
            this.schemeValues[10] = "0|$" + ColorUtils.SetKnownColor(KnownColor.ControlLight);
            this.schemeValues[11] = "0|$" + ColorUtils.SetKnownColor(KnownColor.ControlDarkDark);
            this.schemeValues[12] = "0|$" + ColorUtils.SetKnownColor(KnownColor.ControlDarkDark);
            this.schemeValues[13] = "2|$" + ColorUtils.SetKnownColor(KnownColor.Control);
            this.schemeValues[14] = "2|$" + ColorUtils.SetKnownColor(KnownColor.ControlLight);
            this.schemeValues[15] = "3|$50|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.Control);
            this.schemeValues[0x10] = "3|$50|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.Menu);
            this.schemeValues[0x11] = "3|$50|$" + ColorUtils.SetKnownColor(KnownColor.Menu) + "|$" + ColorUtils.SetKnownColor(KnownColor.Menu) + "|$" + ColorUtils.SetKnownColor(KnownColor.Menu);
            this.schemeValues[0x12] = "3|$50|$" + ColorUtils.SetKnownColor(KnownColor.ControlLight) + "|$" + ColorUtils.SetKnownColor(KnownColor.ControlLight) + "|$" + ColorUtils.SetKnownColor(KnownColor.ControlLight);
            this.schemeValues[0x13] = "3|$50|$" + ColorUtils.SetKnownColor(KnownColor.Menu) + "|$" + ColorUtils.SetKnownColor(KnownColor.Menu) + "|$" + ColorUtils.SetKnownColor(KnownColor.ControlLight);
            this.schemeValues[20] = ColorUtils.SetKnownColor(KnownColor.ActiveCaption);
            this.schemeValues[0x15] = "0|$" + ColorUtils.SetKnownColor(KnownColor.Control);
            this.schemeValues[0x16] = "2|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.ControlLightLight);
            this.schemeValues[0x17] = ColorUtils.SetKnownColor(KnownColor.Menu);
            this.schemeValues[0x18] = ColorUtils.SetKnownColor(KnownColor.ControlText);
            this.schemeValues[0x19] = "0|$" + ColorUtils.SetKnownColor(KnownColor.Control);
            this.schemeValues[0x1a] = "2|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.Control) + "|$" + ColorUtils.SetKnownColor(KnownColor.ControlLightLight);
            this.schemeValues[0x1b] = ColorUtils.SetKnownColor(KnownColor.Highlight);
            this.schemeValues[0x1c] = ColorUtils.SetKnownColor(KnownColor.HighlightText);
        }

        /// <summary>
        /// Builds a client script statement that assigns the quoted, lowercase style name to a
        /// global skin setting.
        /// </summary>
        public string GetGlobalSkinScript()
        {
            return string.Format("Telerik.WebControls.GlobalSkinManager.CurrentSkinCS=\"{0}\";", this.GetStyleName());
        }

        /// <summary>
        /// Unset entries come back as an empty string, never null. An element value beyond the
        /// table throws IndexOutOfRangeException.
        /// </summary>
        public string GetSchemeValue(UISchemeElement element)
        {
            string str = this.schemeValues[(int) element];
            if (str == null)
            {
                return string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Applies fixed tab button sizes and a background image to the tab button cell elements;
        /// every other element leaves format unchanged. up is passed as GetImagePath's order, which
        /// chooses the dock or forms folder.
        /// </summary>
        public void ApplySchemeStyle(UIFormatStyle format, UISchemeElement element, bool up)
        {
            switch (element)
            {
                case UISchemeElement.TabButtonCellA:
                case UISchemeElement.TabButtonCellD:
                case UISchemeElement.TabButtonCellC:
                case UISchemeElement.TabButtonCellF:
                    format.BackgroundRepeat = ImageRepeat.RepeatY;
                    format.Cursor = global::Janus.Web.UI.Cursors.Default;
                    format.Font.Size = global::System.Web.UI.WebControls.FontUnit.Point(1);
                    format.Height = global::System.Web.UI.WebControls.Unit.Pixel(22);
                    format.Padding = "0px 7px";
                    format.Width = global::System.Web.UI.WebControls.Unit.Pixel(3);
                    // The image is assigned only when the manager's GetSchemeImageUrl returns something, so an
                    // empty result leaves any earlier BackgroundImage in place.
                    string str = this.manager.GetSchemeImageUrl(this.visualStyle, this.GetImagePath(up, element));
                    if (!string.IsNullOrEmpty(str))
                    {
                        format.BackgroundImage = str;
                        break;
                    }
                    break;

                case UISchemeElement.TabButtonCellB:
                case UISchemeElement.TabButtonCellE:
                    format.BackgroundRepeat = ImageRepeat.RepeatX;
                    format.Height = global::System.Web.UI.WebControls.Unit.Pixel(22);
                    format.Padding = "0px 6px 0px 6px";
                    string str2 = this.manager.GetSchemeImageUrl(this.visualStyle, this.GetImagePath(up, element));
                    if (!string.IsNullOrEmpty(str2))
                    {
                        format.BackgroundImage = str2;
                    }
                    break;
            }
        }
    }
}
