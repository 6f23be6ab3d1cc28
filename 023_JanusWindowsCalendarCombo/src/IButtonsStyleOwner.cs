using System.Drawing;

namespace Janus.Windows.CalendarCombo
{
	// The control that owns a ControlStyle: it repaints when the style changes and lends its flat border pen.
	internal interface IButtonsStyleOwner
	{
		void OnControlStyleChanged();

		Pen FlatBorderPen { get; }

		CalendarCombo CalendarCombo { get; }
	}

	// The control that owns a drop-down: told when the drop-down hides, cancelled or with a choice made.
	internal interface IDropDownListOwner
	{
		void OnDropListHide(bool cancel);
	}
}
