/*
 * Value type holding left, top, right and bottom integer edge sizes.
 */
namespace Janus.Windows.GridEX.Internal {
    internal struct EdgeSizes {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
