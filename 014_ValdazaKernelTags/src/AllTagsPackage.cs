/*
 * Runs the static Init of eleven tag packages in turn against the shared server, then calls
 * EndCompileContextExtenderDefinition once all of them have run.
 */
using System.Collections.Generic;

namespace Valdaza.Kernel.Tags
{
    public class AllTagsPackage
    {
        public static void Init()
        {
            Core.Server.ValdazaServer server = Core.Server.ValdazaServer.Server;
            Datasource.DatasourceTagsPackage.Init();
            Dictionaries.DictionariesTagsPackage.Init();
            LayoutV2.LayoutV2TagsPackage.Init();
            List.ListTagsPackage.Init();
            Menu.MenuTagsPackage.Init();
            Progs.ProgsTagsPackage.Init();
            Publications.PublicationsTagsPackage.Init();
            Render.RenderTagsPackage.Init();
            Script.ScriptTagsPackage.Init();
            Style.StyleTagsPackage.Init();
            Tab.TabTagsPackage.Init();
            // Stays after the package Inits because one of them, the Dictionaries package,
            // registers a compile context extender during its Init.
            server.EndCompileContextExtenderDefinition();
        }
    }
}
