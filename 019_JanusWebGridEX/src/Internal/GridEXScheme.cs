/*
 * Applies three built-in visual styles (Office2003Blue, Office2003Olive and Office2003Silver) to
 * GridEX elements, and builds the resource names and URLs those styles use. The constructor stores
 * the grid and the visual style, then fills a lookup table that maps each GridEXSchemeElement
 * value to a string. The style methods work on format objects the caller passes in:
 * ApplyScrollBarColors sets scroll bar colours, and a(formatStyle, element) sets colours, borders,
 * padding, box shadows and header background images for one element. Those background images come
 * from a(string), which resolves an embedded resource through the grid's Page, so they are empty
 * until the grid is on a page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Security.Cryptography;

namespace Janus.Web.GridEX.Internal
{
    internal partial class GridEXScheme
    {
        /// <summary>
        /// The grid is used only to reach its Page when building web resource URLs.
        /// </summary>
        private GridEX gridex;
        /// <summary>
        /// Selects the palette in every styling method. Only the three Office2003 values have
        /// branches; any other value falls through, leaving colours either unchanged or set to
        /// Color.Empty, depending on the branch.
        /// </summary>
        private VisualStyle visualStyle;

        /// <summary>
        /// The grid and style are fixed for the object's lifetime, so each different visual style
        /// needs its own GridEXScheme.
        /// </summary>
        public GridEXScheme(GridEX gridex, VisualStyle visualStyle)
        {
            this.gridex = gridex;
            this.visualStyle = visualStyle;
            // Must run in the constructor so the lookup table exists before a(element) is first
            // called.
            this.Initialize();
        }

        /// <summary>
        /// Lower-cased enum name used as a path segment, e.g. Office2003Blue becomes
        /// "office2003blue". Both the script resource name and the CSS resource name depend on it,
        /// so embedded resource names must use the same lower-case form.
        /// </summary>
        private string VisualStyleToString
        {
            get
            {
                return this.visualStyle.ToString().ToLower();
            }
        }

        /// <summary>
        /// Indexed by the integer value of a GridEXSchemeElement member; it stays null until
        /// Initialize runs.
        /// </summary>
        private String[] grxSchemeElements = null;

        private void Initialize()
        {
            // The array has one slot per enum name. Indexing by (int)element stays in range only
            // while every member's value is below that count.
            grxSchemeElements = new string[System.Enum.GetNames(typeof(GridEXSchemeElement)).Length];

            // Most entries are placed by literal index, so they depend on the numeric order of the
            // enum members. Any slot that is never assigned keeps its default of null, and
            // a(element) then returns null.
            grxSchemeElements[0] = "ColumnHeader";
            grxSchemeElements[1] = "ColumnHeaderOutlook2003";
            grxSchemeElements[2] = "FilterBar";
            grxSchemeElements[3] = "GroupByBox";
            grxSchemeElements[4] = "GroupByBoxSeparator";
            grxSchemeElements[5] = "Row";
            grxSchemeElements[6] = "RowPreview";
            grxSchemeElements[7] = "RowPreviewOutlook2003";
            grxSchemeElements[8] = "AlternateRow";
            grxSchemeElements[9] = "AlternateRowPreview";
            grxSchemeElements[10] = "AlternatePreviewOutlook2003";
            grxSchemeElements[11] = "RowPreviewOutlook2003White";
            grxSchemeElements[12] = "RowPreviewOutlook2003White";
            grxSchemeElements[13] = "Row";
            grxSchemeElements[14] = "NewRecordRow";
            grxSchemeElements[15] = "NewRecordRowOutlook2003";
            grxSchemeElements[16] = "RowOutlook2003";
            grxSchemeElements[17] = "NewRecordRowListViewStyle";
            grxSchemeElements[18] = "RowListViewStyle";
            grxSchemeElements[19] = "RowSelectListViewStyle";
            grxSchemeElements[20] = "VirtualRowRow";
            grxSchemeElements[21] = "RowPreviewWords";
            grxSchemeElements[23] = "RowSelectPreviewWords";
            grxSchemeElements[22] = "RowSelectListViewStylePreviewWords";
            grxSchemeElements[24] = "FrozenRowSeparator";
            grxSchemeElements[25] = "FrozenRowSeparatorOutlook2003";
            grxSchemeElements[26] = "SelectedRow";
            grxSchemeElements[28] = "RowPreviewSelectOutlook2003";
            grxSchemeElements[29] = "RowSelectOutlook2003";
            grxSchemeElements[30] = "RowPreviewOutlook2003WhiteSelect";
            grxSchemeElements[31] = "VirtualRowRowSelectOutlook2003";
            grxSchemeElements[32] = "GroupByBoxInfo";
            grxSchemeElements[33] = "GroupByBoxInfoOutlook2003";
            grxSchemeElements[34] = "NewRecordRowOutlook2003";
            grxSchemeElements[35] = "GroupFooterRow";
            grxSchemeElements[36] = "FilterRow";
            // These two entries are indexed by an enum cast rather than a literal, so they follow
            // those members wherever they sit in the enum.
            grxSchemeElements[(int)GridEXSchemeElement.GroupCollapseFilterImage] = "GroupCollapseFilterImage";
            grxSchemeElements[(int)GridEXSchemeElement.GroupExpandFilterImage] = "GroupExpandFilterImage";
        }

        /// <summary>
        /// Plain table lookup with no checks. A value outside the array throws
        /// IndexOutOfRangeException, and an unassigned slot yields null.
        /// </summary>
        public string a(GridEXSchemeElement element)
        {
            return this.grxSchemeElements[(int)element];
        }

        /// <summary>
        /// Builds an embedded script name from the style, e.g. "Janus.Web.GridEX.office2003blue.js"
        /// for Office2003Blue.
        /// </summary>
        public string GetScriptResourceName()
        {
            return String.Format("Janus.Web.GridEX.{0}.js", this.VisualStyleToString);
        }

        /// <summary>
        /// Resolves a file under the style's css folder to a web resource URL, looked up against
        /// the assembly that defines GridEX. For example, "headerBar.gif" under Office2003Silver
        /// becomes the resource "Janus.Web.GridEX.office2003silver.css.headerBar.gif". The styling
        /// method below uses this for every background image.
        /// </summary>
        public string a(string resourceName)
        {
            // Without a Page there is no ClientScript to ask, so the result is an empty string.
            // Any BackgroundImage set from it is then empty.
            if (gridex.Page == null)
            {
                return string.Empty;
            }

            return gridex.Page.ClientScript.GetWebResourceUrl(typeof(GridEX), 
                String.Format("Janus.Web.GridEX.{0}.css.{1}", this.VisualStyleToString, resourceName));
        }

        /// <summary>
        /// Overwrites six scroll bar colours for the three known styles; any other style leaves the
        /// passed object untouched. In every branch FaceColor and ShadowColor get the same value.
        /// </summary>
        public void ApplyScrollBarColors(GridEXScrollBarFormatStyle scrollBarStyle)
        {
            if (this.visualStyle == VisualStyle.Office2003Blue)
            {
                scrollBarStyle.FaceColor = System.Drawing.ColorTranslator.FromHtml("#97AFE0");
                scrollBarStyle.HighlightColor = System.Drawing.ColorTranslator.FromHtml("#A2BAE7");
                scrollBarStyle.ShadowColor = System.Drawing.ColorTranslator.FromHtml("#97AFE0");
                scrollBarStyle.LightShadowColor = System.Drawing.ColorTranslator.FromHtml("#C0D5F1");
                scrollBarStyle.ArrowColor = System.Drawing.ColorTranslator.FromHtml("#7F9CCB");
                scrollBarStyle.DarkShadowColor = System.Drawing.ColorTranslator.FromHtml("#7F9CCB");
            }
            else if (this.visualStyle == VisualStyle.Office2003Olive)
            {
                scrollBarStyle.FaceColor = System.Drawing.ColorTranslator.FromHtml("#A1B076");
                scrollBarStyle.HighlightColor = System.Drawing.ColorTranslator.FromHtml("#A8B481");
                scrollBarStyle.ShadowColor = System.Drawing.ColorTranslator.FromHtml("#A1B076");
                scrollBarStyle.LightShadowColor = System.Drawing.ColorTranslator.FromHtml("#C3C99C");
                scrollBarStyle.ArrowColor = System.Drawing.ColorTranslator.FromHtml("#7B885A");
                scrollBarStyle.DarkShadowColor = System.Drawing.ColorTranslator.FromHtml("#7B885A");
            }
            else if (this.visualStyle == VisualStyle.Office2003Silver)
            {
                scrollBarStyle.FaceColor = System.Drawing.ColorTranslator.FromHtml("#A3A1BC");
                scrollBarStyle.HighlightColor = System.Drawing.ColorTranslator.FromHtml("#A8A5C2");
                scrollBarStyle.ShadowColor = System.Drawing.ColorTranslator.FromHtml("#A3A1BC");
                scrollBarStyle.LightShadowColor = System.Drawing.ColorTranslator.FromHtml("#C4C3D9");
                scrollBarStyle.ArrowColor = System.Drawing.ColorTranslator.FromHtml("#817F9C");
                // Only the Silver branch gives DarkShadowColor a value different from ArrowColor.
                scrollBarStyle.DarkShadowColor = System.Drawing.ColorTranslator.FromHtml("#8F8DA8");
            }
        }

        /// <summary>
        /// Tests element against a chain of if/else branches and styles the passed object in place.
        /// Only the first matching branch runs, and an element matched by no branch is left
        /// unchanged. Several branches start from Color.Empty, so for a style outside the three
        /// known ones they clear the colour they set instead of leaving it alone.
        /// </summary>
        public void a(GridEXFormatStyle formatStyle, GridEXSchemeElement element)
        {
            if (element == GridEXSchemeElement.GroupByBox)
            {
                // Stays Color.Empty for unknown styles, which then clears BackColor.
                Color backColor = Color.Empty;

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    backColor = Color.FromArgb(144, 153, 174);
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    backColor = Color.FromArgb(151, 160, 123);
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    backColor = Color.FromArgb(155, 154, 179);
                }

                formatStyle.BackColor = backColor;
            }
            else if (element == GridEXSchemeElement.GroupByBoxInfo)
            {
                // Both colours are assigned below whatever the style, so an unknown style clears
                // both BackColor and ForeColor.
                Color backColor = Color.Empty;
                Color foreColor = Color.Empty;

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    backColor = Color.FromArgb(183, 201, 231);
                    foreColor = Color.FromArgb(108, 114, 130);
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    backColor = Color.FromArgb(218, 218, 170);
                    foreColor = Color.FromArgb(96, 128, 88);
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    backColor = Color.FromArgb(216, 216, 230);
                    foreColor = Color.FromArgb(155, 154, 179);
                }

                formatStyle.BackColor = backColor;
                formatStyle.ForeColor = foreColor;
            }
            else if (element == GridEXSchemeElement.PageNavigator)
            {
                // BackColor is cleared so only the repeated header image shows behind the page
                // navigator.
                formatStyle.BackColor = Color.Empty;
                formatStyle.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                formatStyle.BackgroundRepeat = "repeat-x";
                // If the grid has no Page yet, this is an empty string.
                formatStyle.BackgroundImage = this.a("headerBackground.gif");
            }
            else if (element == GridEXSchemeElement.ColumnHeader ||
                     element == GridEXSchemeElement.TopRowSeparator ||
                     element == GridEXSchemeElement.RowHeader ||
                     element == GridEXSchemeElement.GroupHeader ||
                     element == GridEXSchemeElement.GroupHeaderTable ||
                     element == GridEXSchemeElement.ColumnSetHeaderCaption ||
                     element == GridEXSchemeElement.TableHeader)
            {
                // Seven header-like elements share this look: a horizontally repeated header bar
                // image, a 1px solid border and 3px side padding.
                formatStyle.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                formatStyle.BackgroundRepeat = "repeat-x";
                formatStyle.BackgroundImage = this.a("headerBar.gif");
                formatStyle.BorderWidth = Unit.Pixel(1);
                formatStyle.BorderStyle = BorderStyle.Solid;
                formatStyle.Padding = "0px 3px";

                // In each palette the top and left borders share one colour and the bottom and
                // right borders share another. BackColor is also set as a fallback behind the
                // image.
                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    formatStyle.BorderBottomColor = Color.FromArgb(106, 140, 203);
                    formatStyle.BorderLeftColor = Color.FromArgb(236, 245, 253);
                    formatStyle.BorderRightColor = Color.FromArgb(106, 140, 203);
                    formatStyle.BorderTopColor = Color.FromArgb(236, 245, 253);
                    formatStyle.BackColor = System.Drawing.ColorTranslator.FromHtml("#97AFE0");
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    formatStyle.BorderBottomColor = System.Drawing.ColorTranslator.FromHtml("#7B885A");
                    formatStyle.BorderRightColor = System.Drawing.ColorTranslator.FromHtml("#7B885A");
                    formatStyle.BorderLeftColor = System.Drawing.ColorTranslator.FromHtml("#A3AE7F");
                    formatStyle.BorderTopColor = System.Drawing.ColorTranslator.FromHtml("#A3AE7F");
                    formatStyle.BackColor = Color.FromArgb(242, 241, 228);
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    formatStyle.BorderBottomColor = System.Drawing.ColorTranslator.FromHtml("#8F8DA8");
                    formatStyle.BorderRightColor = System.Drawing.ColorTranslator.FromHtml("#8F8DA8");
                    formatStyle.BorderLeftColor = System.Drawing.ColorTranslator.FromHtml("#A3A2BD");
                    formatStyle.BorderTopColor = System.Drawing.ColorTranslator.FromHtml("#A3A2BD");
                    formatStyle.BackColor = Color.FromArgb(240, 240, 248);
                }

                // This block must come after the shared settings above, because it overwrites the
                // padding set there, giving TableHeader 1px right padding, vertical centring and
                // full width.
                if (element == GridEXSchemeElement.TableHeader)
                {
                    formatStyle.Padding = "0px 1px 0px 3px";
                    formatStyle.VerticalAlign = "middle";
                    formatStyle.Width = Unit.Percentage(100);
                }
            }
            else if (element == GridEXSchemeElement.GroupIndent ||
                     element == GridEXSchemeElement.GroupIndentBottom ||
                     element == GridEXSchemeElement.GroupHeaderAction ||
                     element == GridEXSchemeElement.GroupHeaderActionOutlook2003 ||
                     element == GridEXSchemeElement.GroupHeaderChild ||
                     element == GridEXSchemeElement.GroupHeaderChildOutlook2003)
            {
                // boxShadow stays an empty string for unknown styles, and that empty string is
                // what gets written to box-shadow later.
                Color backColor = Color.Empty;
                String boxShadow = string.Empty;

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    backColor = System.Drawing.ColorTranslator.FromHtml("#B3C7E7");

                    // The Outlook2003 variants switch to a white background. Both arms of this
                    // test set the same shadow string, so the shadow depends only on the palette.
                    if (element == GridEXSchemeElement.GroupHeaderActionOutlook2003 ||
                        element == GridEXSchemeElement.GroupHeaderChildOutlook2003)
                    {
                        backColor = Color.White;
                        boxShadow = "inset 0px 0px 0px 1px #C0D5F1";
                    }
                    else
                    {
                        boxShadow = "inset 0px 0px 0px 1px #C0D5F1";
                    }
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    backColor = System.Drawing.ColorTranslator.FromHtml("#DADAAA");

                    if (element == GridEXSchemeElement.GroupHeaderActionOutlook2003 ||
                        element == GridEXSchemeElement.GroupHeaderChildOutlook2003)
                    {
                        backColor = Color.White;
                        boxShadow = "inset 0px 0px 0px 1px #C3C99C";
                    }
                    else
                    {
                        boxShadow = "inset 0px 0px 0px 1px #C3C99C";
                    }
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    backColor = System.Drawing.ColorTranslator.FromHtml("#D8D7E1");

                    if (element == GridEXSchemeElement.GroupHeaderActionOutlook2003 ||
                        element == GridEXSchemeElement.GroupHeaderChildOutlook2003)
                    {
                        backColor = Color.White;
                        boxShadow = "inset 0px 0px 0px 1px #C4C3D9";
                    }
                    else
                    {
                        boxShadow = "inset 0px 0px 0px 1px #C4C3D9";
                    }
                }

                // Set for all six elements in this branch before the per-element refinements
                // below.
                formatStyle.BackColor = backColor;

                // Of the six elements, only these two get the palette's inset shadow at this
                // point.
                if (element == GridEXSchemeElement.GroupIndentBottom ||
                    element == GridEXSchemeElement.GroupHeaderActionOutlook2003)
                {
                    formatStyle.SetStyleAttribute("box-shadow", boxShadow);
                }

                // Child headers fill their container's height. The Outlook2003 variant gets a -1px
                // horizontal offset in its inset shadow instead of 0px.
                if (element == GridEXSchemeElement.GroupHeaderChild ||
                    element == GridEXSchemeElement.GroupHeaderChildOutlook2003)
                {
                    formatStyle.Height = Unit.Percentage(100);

                    if (this.visualStyle == VisualStyle.Office2003Blue)
                    {
                        if (element == GridEXSchemeElement.GroupHeaderChild)
                        {
                            formatStyle.SetStyleAttribute("box-shadow", "inset 0px 0px 0px 1px #C0D5F1");
                        }
                        else
                        {
                            formatStyle.SetStyleAttribute("box-shadow", "inset -1px 0px 0px 1px #C0D5F1");
                        }
                    }
                    else if (this.visualStyle == VisualStyle.Office2003Olive)
                    {
                        if (element == GridEXSchemeElement.GroupHeaderChild)
                        {
                            formatStyle.SetStyleAttribute("box-shadow", "inset 0px 0px 0px 1px #C3C99C");
                        }
                        else
                        {
                            formatStyle.SetStyleAttribute("box-shadow", "inset -1px 0px 0px 1px #C3C99C");
                        }
                    }
                    else if (this.visualStyle == VisualStyle.Office2003Silver)
                    {
                        if (element == GridEXSchemeElement.GroupHeaderChild)
                        {
                            formatStyle.SetStyleAttribute("box-shadow", "inset 0px 0px 0px 1px #C4C3D9");
                        }
                        else
                        {
                            formatStyle.SetStyleAttribute("box-shadow", "inset -1px 0px 0px 1px #C4C3D9");
                        }
                    }
                }

                // Every element in this branch except GroupIndent leaves here. As a result, only
                // GroupIndent receives the shadow, pointer cursor, full height and padding below,
                // and GroupHeaderAction ends up with just its BackColor.
                if (element == GridEXSchemeElement.GroupIndentBottom ||
                    element == GridEXSchemeElement.GroupHeaderAction ||
                    element == GridEXSchemeElement.GroupHeaderActionOutlook2003 ||
                    element == GridEXSchemeElement.GroupHeaderChild ||
                    element == GridEXSchemeElement.GroupHeaderChildOutlook2003)
                {
                    return;
                }

                formatStyle.SetStyleAttribute("box-shadow", boxShadow);
                formatStyle.Cursor = "pointer";
                formatStyle.Height = Unit.Percentage(100);
                formatStyle.Padding = "0px 3px";
            }
            else if (element == GridEXSchemeElement.GroupHeaderActionJunction)
            {
                // For an unknown style the colour stays empty, so the written value is the offset
                // list with no colour.
                string shadowColor = "";

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    shadowColor = "#C0D5F1";
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    shadowColor = "#C3C99C";
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    shadowColor = "#C4C3D9";
                }

                formatStyle.SetStyleAttribute("box-shadow", String.Format("inset -1px 0px 0px 1px {0}", shadowColor));
            }
            else if (element == GridEXSchemeElement.AlternateRow ||
                     element == GridEXSchemeElement.AlternateRowPreview)
            {
                // The palette colour is applied only while BackColor still equals whatever
                // formatStyle.B() returns, so a back colour set to any other value is kept.
                if (formatStyle.BackColor == formatStyle.B())
                {
                    Color alternateColor = Color.Empty;

                    if (this.visualStyle == VisualStyle.Office2003Blue)
                    {
                        alternateColor = Color.FromArgb(225, 236, 252);
                    }
                    else if (this.visualStyle == VisualStyle.Office2003Olive)
                    {
                        alternateColor = Color.FromArgb(236, 236, 212);
                    }
                    else if (this.visualStyle == VisualStyle.Office2003Silver)
                    {
                        alternateColor = Color.FromArgb(234, 234, 240);
                    }

                    formatStyle.BackColor = alternateColor;
                }
            }
            else if (element == GridEXSchemeElement.GroupFooterRow)
            {
                // The footer uses a flat palette colour with no image, and an unknown style clears
                // BackColor.
                Color footerColor = Color.Empty;

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    footerColor = System.Drawing.ColorTranslator.FromHtml("#B9CEEF");
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    footerColor = System.Drawing.ColorTranslator.FromHtml("#A1B076");
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    footerColor = System.Drawing.ColorTranslator.FromHtml("#A3A1BC");
                }

                formatStyle.BackColor = footerColor;
            }
            else if (element == GridEXSchemeElement.GroupHeaderRow ||
                     element == GridEXSchemeElement.GroupHeaderRowOutlook2003)
            {
                Color foreColor = Color.Empty;
                Color backColor = Color.Empty;
                // Both calls to R() are made; the flag is true only when R() returns an object
                // whose GroupRowVisualStyle is Outlook2003.
                Boolean isOutlook2003 = formatStyle.R() != null && formatStyle.R().GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003;

                // In the Outlook2003 layout the row gets a white background and a palette-coloured
                // ForeColor. Otherwise the palette colour goes to BackColor and ForeColor is not
                // touched.
                if (isOutlook2003 == true)
                {
                    backColor = Color.White;
                }

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    if (isOutlook2003 == true)
                    {
                        foreColor = System.Drawing.ColorTranslator.FromHtml("#C0D5F1");
                    }
                    else
                    {
                        backColor = System.Drawing.ColorTranslator.FromHtml("#B3C7E7");
                    }
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    if (isOutlook2003 == true)
                    {
                        foreColor = System.Drawing.ColorTranslator.FromHtml("#C3C99C");
                    }
                    else
                    {
                        backColor = System.Drawing.ColorTranslator.FromHtml("#A1B076");
                    }
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    if (isOutlook2003 == true)
                    {
                        foreColor = System.Drawing.ColorTranslator.FromHtml("#C4C3D9");
                    }
                    else
                    {
                        backColor = System.Drawing.ColorTranslator.FromHtml("#A3A1BC");
                    }
                }

                // For a non-Outlook row under an unknown style, backColor is still Color.Empty
                // here, so BackColor is cleared.
                formatStyle.BackColor = backColor;

                if (isOutlook2003 == true)
                {
                    formatStyle.ForeColor = foreColor;
                }
            }
            else if (element == GridEXSchemeElement.Row ||
                     element == GridEXSchemeElement.RowPreview ||
                     element == GridEXSchemeElement.NewRecord ||
                     element == GridEXSchemeElement.TotalRow ||
                     element == GridEXSchemeElement.FilterRow)
            {
                // Same guard as the alternate rows: ordinary rows, new-record, total and filter
                // rows fall back to the system window colour only when BackColor matches B().
                if (formatStyle.BackColor == formatStyle.B())
                {
                    formatStyle.BackColor = SystemColors.Window;
                }
            }
            else if (element == GridEXSchemeElement.SelectedRow)
            {
                // Unlike the rows above, the selection colour always overwrites BackColor, with no
                // check of the current value.
                Color selectedColor = Color.Empty;

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    selectedColor = System.Drawing.ColorTranslator.FromHtml("#C5D2ED");
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    selectedColor = System.Drawing.ColorTranslator.FromHtml("#C4C7A4");
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    selectedColor = System.Drawing.ColorTranslator.FromHtml("#D0CEE2");
                }

                formatStyle.BackColor = selectedColor;
            }
            else if (element == GridEXSchemeElement.ColumnSetHeader)
            {
                // Uses the same header bar image as the column headers, but sets no border or
                // padding, only a palette BackColor shown behind the image.
                Color headerColor = Color.Empty;

                formatStyle.BackgroundImage = this.a("headerBar.gif");
                formatStyle.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                formatStyle.BackgroundRepeat = "repeat-x";

                if (this.visualStyle == VisualStyle.Office2003Blue)
                {
                    headerColor = System.Drawing.ColorTranslator.FromHtml("#B3C7E7");
                }
                else if (this.visualStyle == VisualStyle.Office2003Olive)
                {
                    headerColor = System.Drawing.ColorTranslator.FromHtml("#A0B075");
                }
                else if (this.visualStyle == VisualStyle.Office2003Silver)
                {
                    headerColor = System.Drawing.ColorTranslator.FromHtml("#A1A0BB");
                }

                formatStyle.BackColor = headerColor;
            }
        }
    }
}
