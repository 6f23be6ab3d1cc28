/*
 * Plain mutable value holding four integers in public fields First through Fourth.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal struct IntegerQuad
    {
        public int First;
        public int Second;
        public int Third;
        public int Fourth;
    }
}
