/*
 * Translates in both directions between two parallel families of style enums: gradient mode, alpha
 * mode, background image draw mode and tri-state. Each pair maps members of the same name to each
 * other. Any value that is not a listed member, such as an integer cast to the enum, falls to the
 * default label, which shares its body with Empty. So no conversion throws, and a round trip keeps
 * listed members and turns everything else into Empty.
 */
using Janus.Windows.Common;

namespace Janus.Windows.UI.Internal
{
    internal class JNSCJ
    {
        /// <summary>
        /// Example: Diagonal maps to Diagonal, while (BackgroundGradientMode)99 reaches the default
        /// label and returns JanusGradientMode.Empty.
        /// </summary>
        internal static JanusGradientMode ConvertGradientMode(BackgroundGradientMode mode)
        {
            switch (mode)
            {
                default:
                case BackgroundGradientMode.Empty:
                    return JanusGradientMode.Empty;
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
        }
        /// <summary>
        /// The inverse of the method above. The two overloads share a name, so the argument's type
        /// picks the direction.
        /// </summary>
        internal static BackgroundGradientMode ConvertGradientMode(JanusGradientMode mode)
        {
            switch (mode)
            {
                default:
                case JanusGradientMode.Empty:
                    return BackgroundGradientMode.Empty;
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
        }

        /// <summary>
        /// The four alpha members map by name; Empty and unknown values both give Empty.
        /// </summary>
        internal static JanusAlphaMode ConvertAlphaMode(AlphaMode mode)
        {
            switch (mode)
            {
                default:
                case AlphaMode.Empty:
                    return JanusAlphaMode.Empty;
                case AlphaMode.Opaque:
                    return JanusAlphaMode.Opaque;
                case AlphaMode.Transparent:
                    return JanusAlphaMode.Transparent;
                case AlphaMode.UseAlpha:
                    return JanusAlphaMode.UseAlpha;
            }
        }
        /// <summary>
        /// The inverse mapping, with the same Empty fallback.
        /// </summary>
        internal static AlphaMode ConvertAlphaMode(JanusAlphaMode mode)
        {
            switch (mode)
            {
                default:
                case JanusAlphaMode.Empty:
                    return AlphaMode.Empty;
                case JanusAlphaMode.Opaque:
                    return AlphaMode.Opaque;
                case JanusAlphaMode.Transparent:
                    return AlphaMode.Transparent;
                case JanusAlphaMode.UseAlpha:
                    return AlphaMode.UseAlpha;
            }
        }

        /// <summary>
        /// None and Empty stay distinct: None maps to None, and only Empty and unknown values map
        /// to Empty.
        /// </summary>
        internal static JanusBackgroundImageDrawMode ConvertBackgroundImageDrawMode(BackgroundImageDrawMode mode)
        {
            switch (mode)
            {
                default:
                case BackgroundImageDrawMode.Empty:
                    return JanusBackgroundImageDrawMode.Empty;
                case BackgroundImageDrawMode.Center:
                    return JanusBackgroundImageDrawMode.Center;
                case BackgroundImageDrawMode.None:
                    return JanusBackgroundImageDrawMode.None;
                case BackgroundImageDrawMode.Stretch:
                    return JanusBackgroundImageDrawMode.Stretch;
                case BackgroundImageDrawMode.Tile:
                    return JanusBackgroundImageDrawMode.Tile;
            }
        }
        /// <summary>
        /// The inverse mapping; here too None stays None and unknown values become Empty.
        /// </summary>
        internal static BackgroundImageDrawMode ConvertBackgroundImageDrawMode(JanusBackgroundImageDrawMode mode)
        {
            switch (mode)
            {
                default:
                case JanusBackgroundImageDrawMode.Empty:
                    return BackgroundImageDrawMode.Empty;
                case JanusBackgroundImageDrawMode.Center:
                    return BackgroundImageDrawMode.Center;
                case JanusBackgroundImageDrawMode.None:
                    return BackgroundImageDrawMode.None;
                case JanusBackgroundImageDrawMode.Stretch:
                    return BackgroundImageDrawMode.Stretch;
                case JanusBackgroundImageDrawMode.Tile:
                    return BackgroundImageDrawMode.Tile;
            }
        }

        /// <summary>
        /// False and True keep their meaning. Empty is the third state, and unknown values also
        /// become Empty.
        /// </summary>
        internal static JanusTriState ConvertTriState(TriState mode)
        {
            switch (mode)
            {
                default:
                case TriState.Empty:
                    return JanusTriState.Empty;
                case TriState.False:
                    return JanusTriState.False;
                case TriState.True:
                    return JanusTriState.True;
            }
        }
        /// <summary>
        /// The inverse mapping, falling back to TriState.Empty.
        /// </summary>
        internal static TriState ConvertTriState(JanusTriState mode)
        {
            switch (mode)
            {
                default:
                case JanusTriState.Empty:
                    return TriState.Empty;
                case JanusTriState.False:
                    return TriState.False;
                case JanusTriState.True:
                    return TriState.True;
            }
        }
    }
}
