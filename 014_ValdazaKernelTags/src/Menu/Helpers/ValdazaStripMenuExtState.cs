/*
 * Holds the selected tab of a strip menu widget. Init takes it from a tab-strip modification
 * context addressed to that widget, marks a change and always requests a normal update.
 */
using System;

using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Menu.Helpers {
	public sealed class ValdazaStripMenuExtState : ValdazaState {
		private string _widget_name;
		private string _selectTab;
		private bool _hasChange;

		public ValdazaStripMenuExtState(string widget_name) {
			_widget_name = widget_name;
		}

		public int Init(ValdazaSession session, string widget_name) {
				
			ValdazaSubSessionStateTabStripModContext ctx 
					= (ValdazaSubSessionStateTabStripModContext) session.GetOpenContext(typeof(ValdazaSubSessionStateTabStripModContext), false);

			if (ctx == null)
				return StateManager.STATE_NONE;

			if (!ctx.Source.Equals(widget_name))
				return StateManager.STATE_NONE;

			// A context without a selected node leaves an empty string, never null, as the
			// selection.
			_selectTab = ctx.SelectNode;

			if (_selectTab == null)
				_selectTab = "";

			_hasChange = true;

			//UpdateFlow
			return StateManager.STATE_UPDATE ;


		}

		public string Key {
			get {return "";}
		}

		public bool HasChange() {
			return _hasChange;
		}
		
		public string SelectTab {
			get {return _selectTab;}
			set {_selectTab = value;}
		}
	} // class ValdazaStripMenuExtState
}// namespace
