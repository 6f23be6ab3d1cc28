using System.Windows.Forms.Design;

namespace Janus.Windows.CalendarCombo.Design
{
	// Design-time designer of CalendarCombo: while AutoSize is on, the height follows the font, so only the width can be dragged.
	internal class CalendarComboDesigner : ControlDesigner
	{
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules rules = base.SelectionRules;
				CalendarCombo combo = Control as CalendarCombo;
				if (combo != null && combo.AutoSize)
					rules &= ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
				return rules;
			}
		}
	}
}
