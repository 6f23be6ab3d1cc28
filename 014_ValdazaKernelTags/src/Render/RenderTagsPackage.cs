/*
 * Registers the render tags with the running server. It touches a few factories, installs two
 * compile-context extenders and maps each render element factory to the tag name that templates
 * use. Init reads ValdazaServer.Server and its World directly, so it can only run once the server
 * exists.
 */
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Render
{
	public class RenderTagsPackage
	{
		public static void Init()
		{
			// Both are dereferenced without checks. A missing server or world ends Init with a
			// NullReferenceException before anything is registered.
			ValdazaServer server = ValdazaServer.Server;
			ValdazaWorld world = server.World;

			// Reading each FACTORY field makes that class's static initializer build its factory
			// before Verify is called on it. formelement, formelement_chained and listBase get no
			// alias below.
			valdaza_formelement.FACTORY.Verify ();
			valdaza_formelement_chained.FACTORY.Verify ();
			valdaza_linebreak.FACTORY.Verify ();
			valdaza_listBase.FACTORY.Verify ();

            // Each extender name, session and popup, receives one new helper instance.
            server.RegisterCompileContextExtenders("session", new Helpers.SessionScriptHelper());
            server.RegisterCompileContextExtenders("popup", new Helpers.PopupScriptHelper());

			// Each alias joins the valdaza-render prefix and the tag name given to the factory's
			// own constructor, e.g. anchor. Mixed-case spellings such as imageBrowser and
			// tabControl are kept exactly.
			world.AddAlias(valdaza_anchor.FACTORY,
				"valdaza-render:anchor");
			world.AddAlias(valdaza_br.FACTORY,
				"valdaza-render:br");
			world.AddAlias(valdaza_button.FACTORY,
				"valdaza-render:button");
			world.AddAlias(valdaza_calendar.FACTORY,
				"valdaza-render:calendar");
			world.AddAlias(valdaza_caption.FACTORY,
				"valdaza-render:caption");
			world.AddAlias(valdaza_checkbox.FACTORY,
				"valdaza-render:checkbox");
			world.AddAlias(valdaza_combobox.FACTORY,
				"valdaza-render:combobox");
			world.AddAlias(valdaza_custom.FACTORY,
				"valdaza-render:custom");
			world.AddAlias(valdaza_date.FACTORY,
				"valdaza-render:date");
			world.AddAlias(valdaza_dynimage.FACTORY,
				"valdaza-render:dynimage");
			world.AddAlias(valdaza_edit.FACTORY,
				"valdaza-render:edit");
			world.AddAlias(valdaza_search.FACTORY,
				"valdaza-render:search");
			world.AddAlias(valdaza_email.FACTORY,
				"valdaza-render:email");
			world.AddAlias(valdaza_error.FACTORY,
				"valdaza-render:error");
			world.AddAlias(valdaza_eval.FACTORY,
				"valdaza-render:eval");
			world.AddAlias(valdaza_form.FACTORY,
				"valdaza-render:form");
			world.AddAlias(valdaza_fileselector.FACTORY,
				"valdaza-render:fileselector");
			world.AddAlias(valdaza_frame.FACTORY,
				"valdaza-render:frame");
			world.AddAlias(valdaza_grid.FACTORY,
				"valdaza-render:grid");
			world.AddAlias(valdaza_group.FACTORY,
				"valdaza-render:group");
			world.AddAlias(valdaza_heading.FACTORY,
				"valdaza-render:heading");
			world.AddAlias(valdaza_hidden.FACTORY,
				"valdaza-render:hidden");
			world.AddAlias(valdaza_hr.FACTORY,
				"valdaza-render:hr");
			world.AddAlias(valdaza_image.FACTORY,
				"valdaza-render:image");
			world.AddAlias(valdaza_imagebrowser.FACTORY,
				"valdaza-render:imageBrowser");
			world.AddAlias(valdaza_include.FACTORY,
				"valdaza-render:include");
			world.AddAlias(valdaza_includepopup.FACTORY,
				"valdaza-render:includePopup");
			world.AddAlias(valdaza_layout.FACTORY,
				"valdaza-render:layout");
			world.AddAlias(valdaza_label.FACTORY,
				"valdaza-render:label");
			// linebreak is aliased although its factory reports IsAbstract and its CreateObject
			// throws. br is the subclass whose factory creates objects.
			world.AddAlias(valdaza_linebreak.FACTORY,
				"valdaza-render:linebreak");
			world.AddAlias(valdaza_list.FACTORY,
				"valdaza-render:list");
		    world.AddAlias(valdaza_menu.FACTORY,
				"valdaza-render:menu");
			world.AddAlias(valdaza_menuext.FACTORY,
				"valdaza-render:menuext");
			world.AddAlias(valdaza_menuextV2.FACTORY,
				"valdaza-render:menuextV2");
			world.AddAlias(valdaza_merge.FACTORY,
				"valdaza-render:merge");
			world.AddAlias(valdaza_navigator.FACTORY,
				"valdaza-render:navigator");
			world.AddAlias(valdaza_number.FACTORY,
				"valdaza-render:number");
			// page is the only alias here without the valdaza-render prefix.
			world.AddAlias(valdaza_page.FACTORY,
				"page");
			world.AddAlias(valdaza_page_params.FACTORY,
				"valdaza-render:pageParams");
			world.AddAlias(valdaza_page_param.FACTORY,
				"valdaza-render:pageParam");
			world.AddAlias(valdaza_panel.FACTORY,
				"valdaza-render:panel");
			world.AddAlias(valdaza_paper.FACTORY,
				"valdaza-render:paper");
			world.AddAlias(valdaza_password.FACTORY,
				"valdaza-render:password");
			world.AddAlias(valdaza_progressbar.FACTORY,
				"valdaza-render:progressbar");
			world.AddAlias(valdaza_print.FACTORY,
				"valdaza-render:print");
			world.AddAlias(valdaza_radio.FACTORY,
				"valdaza-render:radio");
			world.AddAlias(valdaza_region.FACTORY,
				"valdaza-render:region");
			world.AddAlias(valdaza_section.FACTORY,
				"valdaza-render:section");
			world.AddAlias(valdaza_script.FACTORY,
				"valdaza-render:script");
			world.AddAlias(valdaza_separator.FACTORY,
				"valdaza-render:separator");
			world.AddAlias(valdaza_table.FACTORY,
				"valdaza-render:table");
		    world.AddAlias(valdaza_tabcontrol.FACTORY,
				"valdaza-render:tabControl");
			world.AddAlias(valdaza_tabcontrolV2.FACTORY,
				"valdaza-render:tabControlV2");
			world.AddAlias(valdaza_toolbar.FACTORY,
				"valdaza-render:toolbar");
			world.AddAlias(valdaza_tracker.FACTORY,
				"valdaza-render:tracker");
			world.AddAlias(valdaza_treeview.FACTORY,
				"valdaza-render:treeview");
			world.AddAlias(valdaza_thiscontext.FACTORY,
				"valdaza-render:thisContext");
			world.AddAlias(valdaza_validate.FACTORY,
				"valdaza-render:validate");
		    world.AddAlias(valdaza_xml.FACTORY,
				"valdaza-render:xml");
		}
	}
}
