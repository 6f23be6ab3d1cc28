using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
	public partial class UIColorButton : UIButton
	{
        /// <summary>
        /// Resets the control to show the theme colors and settings.
        /// </summary>
        internal override void ResetColorScheme()
        {
            this.BackColor = EnsureValidOfficeColor("BackColor");

            if (this.colorPicker != null)
            {
                this.colorPicker.VisualStyle = this.VisualStyle;
                this.colorPicker.Office2007ColorScheme = Office2007ColorScheme;
                this.colorPicker.Office2007CustomColor = Office2007CustomColor;
                this.colorPicker.UseThemes = this.UseThemes;
                this.colorPicker.VisualStyleManager = VisualStyleManager;
            }
            if (this.DropDownContextMenu != null)
            {
                this.DropDownContextMenu.VisualStyle = this.VisualStyle;
                this.DropDownContextMenu.Office2007CustomColor = this.Office2007CustomColor;
                this.DropDownContextMenu.Office2007ColorScheme = this.Office2007ColorScheme;
                if (this.UseThemes)
                    this.DropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
                else
                    this.DropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.False;
                this.DropDownContextMenu.ApplyOffice2007ColorScheme(VisualStyleManager);
            }

            JNSCB.PaintContextMenu(this.VisualStyle, this.ResolveIInheritableUIColors());

            this.InvalidateLayout();
        }
	}
}
