/*
 * Converts the explorer bar's own gradient mode, alpha mode and tri-state enums to and from their
 * counterparts in Janus.Windows.Common, with one switch per direction and type. Members are
 * matched by name case by case, so a member added to either enum needs a new case on both sides,
 * or it falls to the default.
 */
using Janus.Windows.Common;

namespace Janus.Windows.ExplorerBar
{
	internal class CommonEnumConverter
	{
		internal static JanusGradientMode ToCommon(BackgroundGradientMode mode)
		{
			switch (mode)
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
				// BackgroundGradientMode.Empty and any unlisted value map to the zero value of
				// JanusGradientMode, whichever member that is, so Empty does not necessarily
				// survive a round trip.
				default:
					return default(JanusGradientMode);
			}
		}

		internal static BackgroundGradientMode FromCommon(JanusGradientMode mode)
		{
			switch (mode)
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
				// Unlisted common values collapse to Empty here, not to the zero value that
				// ToCommon uses.
				default:
					return BackgroundGradientMode.Empty;
			}
		}

		internal static JanusAlphaMode ToCommon(AlphaMode mode)
		{
			switch (mode)
			{
				case AlphaMode.Opaque:
					return JanusAlphaMode.Opaque;
				case AlphaMode.Transparent:
					return JanusAlphaMode.Transparent;
				case AlphaMode.UseAlpha:
					return JanusAlphaMode.UseAlpha;
				default:
					// This uses the same fallback as gradients: AlphaMode.Empty and unknown values
					// become the zero value of JanusAlphaMode.
					return default(JanusAlphaMode);
			}
		}

		internal static AlphaMode FromCommon(JanusAlphaMode mode)
		{
			switch (mode)
			{
				case JanusAlphaMode.Opaque:
					return AlphaMode.Opaque;
				case JanusAlphaMode.Transparent:
					return AlphaMode.Transparent;
				case JanusAlphaMode.UseAlpha:
					return AlphaMode.UseAlpha;
				default:
					return AlphaMode.Empty;
			}
		}

		internal static JanusTriState ToCommon(TriState value)
		{
			switch (value)
			{
				case TriState.False:
					return JanusTriState.False;
				case TriState.True:
					return JanusTriState.True;
				// TriState has cases only for False and True, so TriState.Empty and anything else
				// give the zero value of JanusTriState.
				default:
					return default(JanusTriState);
			}
		}

		internal static TriState FromCommon(JanusTriState value)
		{
			switch (value)
			{
				case JanusTriState.False:
					return TriState.False;
				case JanusTriState.True:
					return TriState.True;
				default:
					// Any common value other than False or True becomes TriState.Empty.
					return TriState.Empty;
			}
		}
	}
}
