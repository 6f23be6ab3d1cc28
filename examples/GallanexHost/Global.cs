using System;
using System.Web;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.PickLists;
using Act.Web.Framework.Core;

namespace GallanexHost
{
	/// <summary>Fills the CRM with a contact and an "Orders" table, opens the contact's session and loads the plug-in.</summary>
	public class Global : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			ActFramework framework = new ActFramework(Server.MapPath("~/wg"));
			Contact contact = new Contact { FullName = "Ann Smith" };
			framework.Contacts.Add(contact);
			framework.CurrentUserRecord = contact;

			CustomEntityDescriptor orders = new CustomEntityDescriptor("ORDERS", "Orders", TableEntityParentEntity.PERSON);
			CustomEntityFieldDescriptor amount = orders.AddField("AMOUNT", "Amount", FieldDataType.Character, "Amount");
			CustomEntityFieldDescriptor status = orders.AddField("STATUS", "Status", FieldDataType.Character, "Status");
			CustomEntityFieldDescriptor due = orders.AddField("DUE", "Due", FieldDataType.Date, "Due");
			framework.CustomEntities.Add(orders);

			PickList statuses = new PickList();
			statuses.Items.Add(new PickListItem("Open"));
			statuses.Items.Add(new PickListItem("Closed"));
			framework.PickLists.Add(status, statuses);

			CustomEntity order = new CustomEntity { Descriptor = orders };
			amount.SetValue(order, "12.50");
			status.SetValue(order, "Closed");
			due.SetValue(order, new DateTime(2026, 3, 4));
			order.Links.Contacts.Add(contact.ID);
			order.Update();

			SessionManager session = new SessionManager(framework, HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/")
			{
				CurrentContactID = contact.ID.ToString(),
				CurrentView = "ContactDetail"
			};
			SessionManager.Current = session;
			new Gallanex.Web.Toolkit.WebToolkitPlugin().Init(session);
		}
	}
}
