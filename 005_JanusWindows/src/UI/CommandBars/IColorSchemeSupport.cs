using System.Drawing;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// An owner that gives the Office 2007 colour scheme its items are painted with.
	/// </summary>
	internal interface IColorSchemeSupport
	{
		Office2007ColorScheme Office2007ColorScheme { get; }
		Color Office2007CustomColor { get; }
	}
}
