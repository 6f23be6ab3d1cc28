using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal partial class CommandButtonElement : ButtonElement
	{
		/// <summary>
		/// The accessible object of this <see cref="CommandButtonElement"/>, created on first use.
		/// </summary>
		private AccessibleObject accessibleObject = null;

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
