using System;
using System.Reflection;

namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Design-mode hook that VisualStyleManager and JanusSuperTip call from their Site setter when sited in a
    /// designer. Like the design helpers of the other control assemblies, it requires the design-time assembly
    /// (the one the Designer, Editor and TypeConverter attributes of this assembly were written for) and throws
    /// when it cannot be loaded.
    /// </summary>
    internal static class JNSB
    {
        private static bool? designAssemblyLoaded = null;

        internal static void a()
        {
            if (!designAssemblyLoaded.HasValue)
            {
                try
                {
                    Assembly.Load("Janus.Windows.Common.Design, Version=4.0.51.0, Culture=neutral, PublicKeyToken=21d5517571b185bf");
                    designAssemblyLoaded = true;
                }
                catch
                {
                    designAssemblyLoaded = false;
                }
            }
            if (!designAssemblyLoaded.Value)
            {
                throw new Exception("The design-time assembly Janus.Windows.Common.Design could not be loaded.");
            }
        }
    }
}
