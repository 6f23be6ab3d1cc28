/*
 * Carries a left menu's selected node and no-render flag to ValdazaLeftMenuExtState.Init; it
 * reports that it cannot be chained and can be simplified.
 */
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Menu.Helpers {
	public class ValdazaSubSessionStateLeftMenuModContext : ValdazaSubSessionStateModContext {
		private bool _noRender;
		private string _selectNode;

		public ValdazaSubSessionStateLeftMenuModContext() {
		}

		public override bool MayChained() {
			return false;
		}

		public bool NoRender {
			get {return _noRender;}
			set {_noRender = value;}
		}

		public string SelectNode {
			get {return _selectNode;}
			set {_selectNode = value;}
		}

		public override bool CanSimplify {get{return true;}}
	}

}// namespace
