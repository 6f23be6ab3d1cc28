/*
 * Maps the BackgroundGradientMode, AlphaMode, BackgroundImageDrawMode and TriState enumerations to
 * their Janus-prefixed counterparts and back, with one overload of a for each direction. Members
 * with matching names map to each other, and anything else goes to a fallback: None or Default on
 * the Janus side, Empty on the other. Because the two fallbacks map to each other, an unset value
 * survives a round trip; for example, BackgroundGradientMode.Empty becomes JanusGradientMode.None
 * and comes back as Empty.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Janus.Windows;


using Janus.Windows.Common;

namespace Janus.Windows.UI.Internal
{
	internal class LayoutEnumConverter
	{
		/// <summary>
		/// Diagonal, DiagonalBackwards, Horizontal, Solid and Vertical map by name; any other
		/// value, Empty included, gives JanusGradientMode.None.
		/// </summary>
		internal static JanusGradientMode a(BackgroundGradientMode mode)
		{
			BackgroundGradientMode backgroundGradientMode = mode;
			switch (backgroundGradientMode)
			{
			case BackgroundGradientMode.Diagonal:
				return JanusGradientMode.Diagonal;
			case BackgroundGradientMode.DiagonalBackwards:
				return JanusGradientMode.DiagonalBackwards;
			case BackgroundGradientMode.Horizontal:
				return JanusGradientMode.Horizontal;
			case BackgroundGradientMode.Solid:
				return JanusGradientMode.Solid;
			case BackgroundGradientMode.Vertical:
				return JanusGradientMode.Vertical;
			}
			return JanusGradientMode.None;
		}
		/// <summary>
		/// The reverse: the five named gradients map back, and None or any other value gives
		/// BackgroundGradientMode.Empty.
		/// </summary>
		internal static BackgroundGradientMode a(JanusGradientMode mode)
		{
			JanusGradientMode janusGradientMode = mode;
			switch (janusGradientMode)
			{
			case JanusGradientMode.Diagonal:
				return BackgroundGradientMode.Diagonal;
			case JanusGradientMode.DiagonalBackwards:
				return BackgroundGradientMode.DiagonalBackwards;
			case JanusGradientMode.Horizontal:
				return BackgroundGradientMode.Horizontal;
			case JanusGradientMode.Solid:
				return BackgroundGradientMode.Solid;
			case JanusGradientMode.Vertical:
				return BackgroundGradientMode.Vertical;
			}
			return BackgroundGradientMode.Empty;
		}
		/// <summary>
		/// Opaque, Transparent and UseAlpha map by name; everything else gives JanusAlphaMode.None.
		/// </summary>
		internal static JanusAlphaMode a(AlphaMode mode)
		{
			AlphaMode alphaMode = mode;
			switch (alphaMode)
			{
			case AlphaMode.Opaque:
				return JanusAlphaMode.Opaque;
			case AlphaMode.Transparent:
				return JanusAlphaMode.Transparent;
			case AlphaMode.UseAlpha:
				return JanusAlphaMode.UseAlpha;
			}
			return JanusAlphaMode.None;
		}
		/// <summary>
		/// The reverse of the previous overload, with AlphaMode.Empty as the fallback.
		/// </summary>
		internal static AlphaMode a(JanusAlphaMode mode)
		{
			JanusAlphaMode janusAlphaMode = mode;
			switch (janusAlphaMode)
			{
			case JanusAlphaMode.Opaque:
				return AlphaMode.Opaque;
			case JanusAlphaMode.Transparent:
				return AlphaMode.Transparent;
			case JanusAlphaMode.UseAlpha:
				return AlphaMode.UseAlpha;
			}
			return AlphaMode.Empty;
		}
		/// <summary>
		/// BackgroundImageDrawMode.None is a real choice and maps to None; only unmatched values
		/// such as Empty become JanusBackgroundImageDrawMode.Default.
		/// </summary>
		internal static JanusBackgroundImageDrawMode a(BackgroundImageDrawMode mode)
		{
			BackgroundImageDrawMode backgroundImageDrawMode = mode;
			switch (backgroundImageDrawMode)
			{
			case BackgroundImageDrawMode.Center:
				return JanusBackgroundImageDrawMode.Center;
			case BackgroundImageDrawMode.None:
				return JanusBackgroundImageDrawMode.None;
			case BackgroundImageDrawMode.Stretch:
				return JanusBackgroundImageDrawMode.Stretch;
			case BackgroundImageDrawMode.Tile:
				return JanusBackgroundImageDrawMode.Tile;
			}
			return JanusBackgroundImageDrawMode.Default;
		}
		/// <summary>
		/// JanusBackgroundImageDrawMode.None likewise maps to None, while Default and other
		/// unmatched values become BackgroundImageDrawMode.Empty.
		/// </summary>
		internal static BackgroundImageDrawMode a(JanusBackgroundImageDrawMode mode)
		{
			JanusBackgroundImageDrawMode janusBackgroundImageDrawMode = mode;
			switch (janusBackgroundImageDrawMode)
			{
			case JanusBackgroundImageDrawMode.Center:
				return BackgroundImageDrawMode.Center;
			case JanusBackgroundImageDrawMode.None:
				return BackgroundImageDrawMode.None;
			case JanusBackgroundImageDrawMode.Stretch:
				return BackgroundImageDrawMode.Stretch;
			case JanusBackgroundImageDrawMode.Tile:
				return BackgroundImageDrawMode.Tile;
			}
			return BackgroundImageDrawMode.Empty;
		}
		/// <summary>
		/// False and True map by name; Empty or any other value becomes JanusTriState.Default.
		/// </summary>
		internal static JanusTriState a(TriState state)
		{
			TriState triState = state;
			switch (triState)
			{
			case TriState.False:
				return JanusTriState.False;
			case TriState.True:
				return JanusTriState.True;
			}
			return JanusTriState.Default;
		}
		/// <summary>
		/// Default and any other unmatched value become TriState.Empty, so Empty and Default
		/// survive a round trip.
		/// </summary>
		internal static TriState a(JanusTriState state)
		{
			JanusTriState janusTriState = state;
			switch (janusTriState)
			{
			case JanusTriState.False:
				return TriState.False;
			case JanusTriState.True:
				return TriState.True;
			}
			return TriState.Empty;
		}
	}
}
