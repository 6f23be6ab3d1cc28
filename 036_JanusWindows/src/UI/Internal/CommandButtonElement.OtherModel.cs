// CommandButtonElement.AccessibleObject of 036 Internal/CommandButtonElement.cs as the first commit holds it: it builds
// an accessible object JNSCP(element, control) that no part defines (the kept JNSCP are a merge comparer and a
// colour table); nothing reads it (the bar's accessible object takes its items' CommandItem.AccessibleObject).
// The project leaves this file out of the build.
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal partial class CommandButtonElement
	{
		/// <exclude />
		public AccessibleObject AccessibleObject
		{
			get
			{
				if(this.accessibleObject == null)
				{
					Control c = null;
					if(this.OwnerCollection != null)
					{
						c = this.OwnerCollection.cpc;
					}
					else
						c = this.ParentControl;
					
					accessibleObject = new JNSCP(this,c);
				}
				return this.accessibleObject;
			}
		}
	}
}
