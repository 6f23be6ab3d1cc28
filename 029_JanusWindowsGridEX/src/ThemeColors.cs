using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// The colours a theme (the Windows one, an Office or the VS2010 style) paints the grid's areas with: the grid's own colours by
    /// GridColors and the four-stop gradients of headers, card captions and the record navigator by
    /// Office2007Colors, taken from the style's control renderer or the system colours.
    /// </summary>
    internal class ThemeColors
    {
        private readonly Color[] colors = new Color[42];
        private readonly Color[] officeColors = new Color[24];

        internal ThemeColors(VisualStyleControlRenderer renderer)
        {
            Color dark = renderer is VS2010ControlRenderer ? ((VS2010ControlRenderer)renderer).ControlDarkColor : ControlPaint.Dark(renderer.ControlColor);
            this.Set(GridColors.GroupByBox, renderer.ControlColor, JNSCK.Blend(renderer.ControlColor, dark, 0.7f));
            this.Set(GridColors.GroupByBoxInfo, renderer.EditButtonColor1, renderer.EditButtonColor4);
            this.colors[(int)GridColors.GroupByBoxInfoText] = renderer.ControlTextColor;
            this.Set(GridColors.Header, renderer.EditButtonColor1, renderer.EditButtonColor4);
            this.colors[(int)GridColors.HeaderText] = renderer.ControlTextColor;
            this.colors[(int)GridColors.HeaderBorder] = renderer.BorderColor;
            this.colors[(int)GridColors.Gridline] = JNSCK.Blend(renderer.BorderColor, Color.White, 0.5f);
            this.Set(GridColors.GroupRow, renderer.EditButtonColor2, renderer.EditButtonColor3);
            this.colors[(int)GridColors.GroupRowText] = renderer.ControlTextColor;
            this.Set(GridColors.HotElement, renderer.EditButtonHot1, renderer.EditButtonHot4);
            this.colors[(int)GridColors.HotElementBorder] = renderer.BorderHotColor;
            this.Set(GridColors.PressedElement, renderer.EditButtonPressed1, renderer.EditButtonPressed4);
            this.colors[(int)GridColors.RowBackColor] = SystemColors.Window;
            this.colors[(int)GridColors.RowForeColor] = SystemColors.WindowText;
            this.colors[(int)GridColors.AlternatingRow] = JNSCK.Blend(renderer.ControlColor, SystemColors.Window, 0.25f);
            this.colors[(int)GridColors.AlternatingRowText] = SystemColors.WindowText;
            this.Set(GridColors.CardCaption, renderer.EditButtonColor1, renderer.EditButtonColor4);
            this.colors[(int)GridColors.CardCaptionText] = renderer.ControlTextColor;
            this.Set(GridColors.SelectedCardCaption, renderer.EditButtonPressed1, renderer.EditButtonPressed4);
            this.colors[(int)GridColors.SelectedCardCaptionText] = renderer.ControlTextColor;
            this.Set(GridColors.Button, renderer.EditButtonColor1, renderer.EditButtonColor4);
            this.colors[(int)GridColors.ButtonText] = renderer.ControlTextColor;
            this.colors[(int)GridColors.ControlBorder] = renderer.BorderColor;
            this.colors[(int)GridColors.Control] = renderer.ControlColor;
            this.colors[(int)GridColors.SelectedInactive] = renderer.SelectedInactiveBackColor;
            this.colors[(int)GridColors.DisabledBorder] = renderer.BorderDisabledColor;
            this.colors[(int)GridColors.WindowColor] = SystemColors.Window;
            this.colors[(int)GridColors.WindowTextColor] = SystemColors.WindowText;
            this.colors[(int)GridColors.HighlightColor] = renderer.SelectedBackColor;
            this.colors[(int)GridColors.HighlightTextColor] = renderer.SelectedForeColor;
            this.colors[(int)GridColors.ControlDark] = dark;
            this.colors[(int)GridColors.DisabledColor] = renderer.DisabledForegroundColor;
            this.colors[(int)GridColors.SortArrow] = renderer.GlyphColor;

            this.SetOffice(Office2007Colors.Header1, renderer.EditButtonColor1, renderer.EditButtonColor2, renderer.EditButtonColor3, renderer.EditButtonColor4);
            this.SetOffice(Office2007Colors.HeaderHot1, renderer.EditButtonHot1, renderer.EditButtonHot2, renderer.EditButtonHot3, renderer.EditButtonHot4);
            this.SetOffice(Office2007Colors.HeaderPressed1, renderer.EditButtonPressed1, renderer.EditButtonPressed2, renderer.EditButtonPressed3, renderer.EditButtonPressed4);
            this.SetOffice(Office2007Colors.CardCaption1, renderer.EditButtonColor1, renderer.EditButtonColor2, renderer.EditButtonColor3, renderer.EditButtonColor4);
            this.SetOffice(Office2007Colors.CardCaptionSelected1, renderer.EditButtonPressed1, renderer.EditButtonPressed2, renderer.EditButtonPressed3, renderer.EditButtonPressed4);
            this.SetOffice(Office2007Colors.RecordNavigator1, renderer.EditButtonColor1, renderer.EditButtonColor2, renderer.EditButtonColor3, renderer.EditButtonColor4);
        }

        // The colours of the Windows theme, from the system colours.
        internal ThemeColors()
        {
            Color light = ControlPaint.LightLight(SystemColors.Control);
            this.Set(GridColors.GroupByBox, SystemColors.ControlDark, SystemColors.ControlDark);
            this.Set(GridColors.GroupByBoxInfo, SystemColors.Control, SystemColors.Control);
            this.colors[(int)GridColors.GroupByBoxInfoText] = SystemColors.ControlText;
            this.Set(GridColors.Header, light, SystemColors.Control);
            this.colors[(int)GridColors.HeaderText] = SystemColors.ControlText;
            this.colors[(int)GridColors.HeaderBorder] = SystemColors.ControlDark;
            this.colors[(int)GridColors.Gridline] = SystemColors.ControlLight;
            this.Set(GridColors.GroupRow, SystemColors.Control, SystemColors.Control);
            this.colors[(int)GridColors.GroupRowText] = SystemColors.ControlText;
            this.Set(GridColors.HotElement, SystemColors.ControlLightLight, SystemColors.ControlLight);
            this.colors[(int)GridColors.HotElementBorder] = SystemColors.Highlight;
            this.Set(GridColors.PressedElement, SystemColors.ControlLight, SystemColors.ControlDark);
            this.colors[(int)GridColors.RowBackColor] = SystemColors.Window;
            this.colors[(int)GridColors.RowForeColor] = SystemColors.WindowText;
            this.colors[(int)GridColors.AlternatingRow] = SystemColors.Window;
            this.colors[(int)GridColors.AlternatingRowText] = SystemColors.WindowText;
            this.Set(GridColors.CardCaption, SystemColors.Control, SystemColors.Control);
            this.colors[(int)GridColors.CardCaptionText] = SystemColors.ControlText;
            this.Set(GridColors.SelectedCardCaption, SystemColors.Highlight, SystemColors.Highlight);
            this.colors[(int)GridColors.SelectedCardCaptionText] = SystemColors.HighlightText;
            this.Set(GridColors.Button, light, SystemColors.Control);
            this.colors[(int)GridColors.ButtonText] = SystemColors.ControlText;
            this.colors[(int)GridColors.ControlBorder] = SystemColors.ControlDark;
            this.colors[(int)GridColors.Control] = SystemColors.Control;
            this.colors[(int)GridColors.SelectedInactive] = SystemColors.InactiveCaption;
            this.colors[(int)GridColors.DisabledBorder] = SystemColors.ControlLight;
            this.colors[(int)GridColors.WindowColor] = SystemColors.Window;
            this.colors[(int)GridColors.WindowTextColor] = SystemColors.WindowText;
            this.colors[(int)GridColors.HighlightColor] = SystemColors.Highlight;
            this.colors[(int)GridColors.HighlightTextColor] = SystemColors.HighlightText;
            this.colors[(int)GridColors.ControlDark] = SystemColors.ControlDark;
            this.colors[(int)GridColors.DisabledColor] = SystemColors.GrayText;
            this.colors[(int)GridColors.SortArrow] = SystemColors.ControlDark;
            this.SetOffice(Office2007Colors.Header1, light, light, SystemColors.Control, SystemColors.Control);
            this.SetOffice(Office2007Colors.HeaderHot1, SystemColors.ControlLightLight, SystemColors.ControlLightLight, SystemColors.ControlLight, SystemColors.ControlLight);
            this.SetOffice(Office2007Colors.HeaderPressed1, SystemColors.ControlLight, SystemColors.ControlLight, SystemColors.ControlDark, SystemColors.ControlDark);
            this.SetOffice(Office2007Colors.CardCaption1, light, light, SystemColors.Control, SystemColors.Control);
            this.SetOffice(Office2007Colors.CardCaptionSelected1, SystemColors.Highlight, SystemColors.Highlight, SystemColors.Highlight, SystemColors.Highlight);
            this.SetOffice(Office2007Colors.RecordNavigator1, light, light, SystemColors.Control, SystemColors.Control);
        }

        // A colour and the gradient colour that follows it in GridColors.
        private void Set(GridColors color, Color first, Color gradient)
        {
            this.colors[(int)color] = first;
            this.colors[(int)color + 1] = gradient;
        }

        // Four gradient stops from the first of them on.
        private void SetOffice(Office2007Colors first, Color c1, Color c2, Color c3, Color c4)
        {
            this.officeColors[(int)first] = c1;
            this.officeColors[(int)first + 1] = c2;
            this.officeColors[(int)first + 2] = c3;
            this.officeColors[(int)first + 3] = c4;
        }

        internal Color GetColor(GridColors color)
        {
            return this.colors[(int)color];
        }

        internal Color GetColor(Office2007Colors color)
        {
            return this.officeColors[(int)color];
        }
    }
}
