/*
 * Registers dictionary support with the server. A DicoCompileContextExtender is registered under
 * the key "dico" so that compiled expressions can resolve names as dictionaries, and world aliases
 * are added for the dictionary and entry factories.
 */
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tags.Dictionaries.Helpers;

namespace Valdaza.Kernel.Tags.Dictionaries
{
    /// <summary>
    /// Summary description for DictionariesTagsPackage
    /// </summary>
    public class DictionariesTagsPackage
    {
        public static void Init()
        {
            ValdazaServer server = ValdazaServer.Server;
            ValdazaWorld world = server.World;
            // compile context extender
            server.RegisterCompileContextExtenders("dico", new DicoCompileContextExtender());
            world.AddAlias(ValdazaDictionary.FACTORY, "dictionary"); // alias
            world.AddAlias(ValdazaEntry.FACTORY, "valdaza-dictionary:entry"); // alias
        }
    }
}
