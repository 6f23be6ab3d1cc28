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
	/// <summary>Fills the CRM with two contacts and an "Orders" table with an order of each, opens the session of the first
	/// (the user, whose tabs the workgroup's wg/Gallanex/Impact/Users files set) and loads the plug-in.</summary>
	public class Global : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			ActFramework framework = new ActFramework(Server.MapPath("~/wg"));
			Contact contact = new Contact { ID = new Guid("6d1c3a52-8f0e-4b7a-9c21-5e4f3b2a1d10"), FullName = "Ann Smith" };
			Contact other = new Contact { FullName = "Bob Jones" };
			framework.Contacts.Add(contact);
			framework.Contacts.Add(other);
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

			CustomEntity otherOrder = new CustomEntity { Descriptor = orders };
			amount.SetValue(otherOrder, "7.00");
			status.SetValue(otherOrder, "Open");
			otherOrder.Links.Contacts.Add(other.ID);
			otherOrder.Update();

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
