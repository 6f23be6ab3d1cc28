/*
 * Supplies the colour scheme and styling for one command bar visual style. The constructor fills a
 * table of scheme strings indexed by CommandsBarSchemeElement value, and GetSchemeValue(element) returns them
 * with null turned into an empty string. ApplySchemeStyle(format, element) writes fixed sizes and theme images
 * into a format style. GetImageUrl(imageName) turns an image name into a web resource URL under the
 * lowercase style name, which needs the manager to be on a page.
 */
namespace Janus.Web.UI.Internal
{
    using Janus.Web.UI;
    using Janus.Web.UI.CommandBars;
    using System;
    using System.Drawing;

    internal class CommandBarSchemeManager
    {
        protected VisualStyle visualStyle;
        private UICommandManager manager;
        private string[] schemeValues;

        public CommandBarSchemeManager(UICommandManager manager, VisualStyle visualStyle)
        {
            this.manager = manager;
            this.visualStyle = visualStyle;
            this.InitializeScheme();
        }

        private string GetStyleName()
        {
            return this.visualStyle.ToString().ToLower();
        }

        /// <summary>
        /// The table size follows the CommandsBarSchemeElement name count and must be at least 24,
        /// because index 0x17 (23) is written; index 21 is never set and reads back as empty. Most
        /// entries are literal %(...) or $(...) tokens stored as text, not colours.
        /// </summary>
        private void InitializeScheme()
        {
            this.schemeValues = new string[Enum.GetNames(typeof(CommandsBarSchemeElement)).Length];
            this.schemeValues[10] = ColorUtils.SetKnownColorFormula(KnownColor.Window);
            this.schemeValues[14] = ColorUtils.SetKnownColorFormula(KnownColor.HighlightText);
            this.schemeValues[11] = "%(icon_bg_color)";
            this.schemeValues[12] = "%(column_bg_color)";
            this.schemeValues[13] = "%(icon_hl_color)";
            this.schemeValues[15] = "%(icon_hl_outline_color)";
            this.schemeValues[0x13] = "$(item_font_color)";
            this.schemeValues[20] = "$(disabled_font_color)";
            this.schemeValues[0x10] = "$(popup_scrollbuttonup_img)";
            this.schemeValues[0x11] = "$(popup_scrollbuttondown_img)";
            this.schemeValues[0x12] = "$(popup_resizebutton_img)";
            this.schemeValues[0x16] = "$(popup_scrollbuttonup_img2)";
            this.schemeValues[0] = ColorUtils.SetKnownColor(KnownColor.Menu);
            this.schemeValues[1] = "%(menu_bg_color)";
            // For Office2007Blue only, a gradient formula between the Window and Menu colours at
            // 0.2 is appended directly after the token text.
            if (this.visualStyle == VisualStyle.Office2007Blue)
            {
                string[] values = this.schemeValues;
                values[1] = values[1] + string.Format(ColorUtils.gradient(ColorUtils.SetKnownColorFormula(KnownColor.Window), ColorUtils.SetKnownColorFormula(KnownColor.Menu), 0.2), new object[0]);
            }
            this.schemeValues[2] = "%(menu_menubar_border_color)";
            this.schemeValues[3] = "%(menu_menubar_item_bg_color)";
            this.schemeValues[4] = "%(menu_menubar_item_hl_border_color)";
            this.schemeValues[5] = "%(menu_menubar_item_hl_visited_border_color)";
            this.schemeValues[6] = "%(menu_menubar_item_pop_selected_border_color)";
            this.schemeValues[7] = "%(disabled_font_color)";
            this.schemeValues[8] = "%(item_font_color)";
            this.schemeValues[9] = "%(item_selected_font_color)";
            this.schemeValues[0x17] = "%(item_hl_font_color)";
        }

        /// <summary>
        /// Named by UICommandManager.RegisterColorScheme: the embedded
        /// style sheet of the style, named the way GetResUrl names the command bar resources.
        /// </summary>
        internal string GetVisualStyleResourceFileName()
        {
            return string.Format("Janus.Web.UI.CommandBars.Resources.{0}.css", this.GetStyleName());
        }

        public string GetGlobalSkinScript()
        {
            return string.Format("Telerik.WebControls.GlobalSkinManager.CurrentSkinCS=\"{0}\";", this.GetStyleName());
        }

        public string GetSchemeValue(CommandsBarSchemeElement element)
        {
            string str = this.schemeValues[(int) element];
            if (str == null)
            {
                return string.Empty;
            }
            return str;
        }

        /// <summary>
        /// Elements that are not listed leave format unchanged.
        /// </summary>
        public void ApplySchemeStyle(UIFormatStyle format, CommandsBarSchemeElement element)
        {
            switch (element)
            {
                case CommandsBarSchemeElement.ToolBar:
                case CommandsBarSchemeElement.MenuBar:
                    format.BackColor = Color.Empty;
                    format.BackgroundImage = this.GetImageUrl("menubar_bg.gif");
                    format.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                    format.BackgroundRepeat = ImageRepeat.RepeatX;
                    // 0x19 is 25 pixels, the same height the side separators get below.
                    format.Height = global::System.Web.UI.WebControls.Unit.Pixel(0x19);
                    format.Padding = "0px 4px 0px 4px";
                    format.VerticalAlign = VerticalAlign.Middle;
                    break;

                case CommandsBarSchemeElement.ToolBarItem:
                case CommandsBarSchemeElement.ToolBarSeparator:
                    format.BackColor = Color.Empty;
                    // Both cases clear BackColor and add a 0px 3px margin. The item gets a 22px
                    // height and padding, while the separator gets a centred, unrepeated border
                    // image shifted up 2px with relative positioning.
                    if (element == CommandsBarSchemeElement.ToolBarItem)
                    {
                        format.Height = global::System.Web.UI.WebControls.Unit.Pixel(0x16);
                        format.Padding = "0px 7px 0px 7px";
                    }
                    if (element == CommandsBarSchemeElement.ToolBarSeparator)
                    {
                        format.BackgroundImage = this.GetImageUrl("toolbar_border.gif");
                        format.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                        format.BackgroundRepeat = ImageRepeat.RepeatNoRepeat;
                        format.SetStyleAttribute("background-position", "Center");
                        format.Padding = "0px 4px 0px 4px";
                        format.Position = Position.Relative;
                        format.Top = global::System.Web.UI.WebControls.Unit.Pixel(-2).ToString();
                    }
                    format.SetStyleAttribute("margin", "0px 3px");
                    break;

                case CommandsBarSchemeElement.ToolBarLeftSeparator:
                case CommandsBarSchemeElement.ToolBarRightSeparator:
                    if (element == CommandsBarSchemeElement.ToolBarLeftSeparator)
                    {
                        format.BackgroundImage = this.GetImageUrl("tabstrip_outer_bg.gif");
                        format.Width = global::System.Web.UI.WebControls.Unit.Pixel(8);
                    }
                    else
                    {
                        format.BackgroundImage = this.GetImageUrl("toolstrip_gripper.gif");
                        format.Width = global::System.Web.UI.WebControls.Unit.Pixel(12);
                    }
                    format.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                    format.BackgroundRepeat = ImageRepeat.RepeatNoRepeat;
                    format.Height = global::System.Web.UI.WebControls.Unit.Pixel(0x19);
                    format.Padding = "0px 7px";
                    break;

                case CommandsBarSchemeElement.ToolBarSelectedItem:
                {
                    string str = string.Empty;
                    format.BackgroundImage = this.GetImageUrl("toolbutton_bg_selected.gif");
                    format.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                    format.BackgroundRepeat = ImageRepeat.RepeatX;
                    // The border colour is a fixed hex value for each Office 2003 style. For any
                    // other style str stays empty, so the border value has no colour part.
                    if (this.visualStyle == VisualStyle.Office2003Blue)
                    {
                        str = "#b5bfde";
                    }
                    else if (this.visualStyle == VisualStyle.Office2003Olive)
                    {
                        str = "#cfcda4";
                    }
                    else if (this.visualStyle == VisualStyle.Office2003Silver)
                    {
                        str = "#dbdee7";
                    }
                    format.Height = global::System.Web.UI.WebControls.Unit.Pixel(0x16);
                    format.SetStyleAttribute("border", string.Format("1px solid {0}", str));
                    format.Padding = "0px 6px 0px 6px";
                    format.VerticalAlign = VerticalAlign.Middle;
                    break;
                }
            }
        }

        /// <summary>
        /// For a style named Office2003Blue and menubar_bg.gif, the resource name ends in
        /// .office2003blue.menubar_bg.gif. The URL is looked up against UICommandManager's
        /// assembly, so manager.Page must be set.
        /// </summary>
        public string GetImageUrl(string imageName)
        {
            return this.manager.Page.ClientScript.GetWebResourceUrl(typeof(UICommandManager), string.Format("Telerik.WebControls.Themes.{0}.{1}", this.GetStyleName(), imageName));
        }
    }
}
