namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Design-mode hook that VisualStyleManager and JanusSuperTip call from their Site setter when sited in a
    /// designer. What the original did there is not known from its callers; at run time it is never called.
    /// </summary>
    internal static class JNSB
    {
        internal static void a()
        {
        }
    }
}
