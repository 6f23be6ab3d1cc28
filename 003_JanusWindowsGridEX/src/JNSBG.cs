/*
 * Handler signature taking one cancel flag; JNSAR.OnDropListHide has the same shape.
 */
namespace Janus.Windows.GridEX
{
    internal delegate void JNSBG(bool cancel);
}
