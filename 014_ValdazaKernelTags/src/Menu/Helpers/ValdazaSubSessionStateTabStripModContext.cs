/*
 * Carries a strip menu's selected tab to ValdazaStripMenuExtState.Init, where null becomes an
 * empty string.
 */
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Menu.Helpers {
	public class ValdazaSubSessionStateTabStripModContext : ValdazaSubSessionStateModContext {
	    private string _selectNode;

		public ValdazaSubSessionStateTabStripModContext() {
		}
	
		public override bool MayChained() {
			return false;
		}

		public string SelectNode {
			get {return _selectNode;}
			set {_selectNode = value;}
		}

		public override bool CanSimplify {get{return true;}}
	}

}// namespace
