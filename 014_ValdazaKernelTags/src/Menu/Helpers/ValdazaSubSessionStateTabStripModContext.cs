using Valdera.Kernel.Core;
using Valdaza.Kernel.Core.Server;
using Valdera.Kernel.Diagnostics.Logging;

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
