/*
 * Keeps a left menu widget's open or closed flag for each node, plus the node selected last. Init
 * reads a left-menu modification context from the session and acts only when that context names
 * this widget. It then toggles the selected node, first closing the previous one in single-open
 * mode, and tells the state manager what kind of update to perform. The remaining members let
 * callers query or force node flags by name. In the node table a missing entry means the state was
 * never set.
 */
using System;
using System.Collections;

using Ubiquis.Desktop.Design;

using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

#pragma warning disable 1591

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;



using Valdaza.Kernel.Core.Server;

using Valdaza.Kernel.Core.Globalization;


using Valdaza.Kernel.Core.Render;



using Valdaza.Kernel.Core.Resource;



//	Tags
using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Tab;


namespace Valdaza.Kernel.Tags.Menu.Helpers {
	//--------------------------------------------------------------------------
	/// <summary>     
	/// State of a left menu: open nodes and selected node
	/// </summary>
	//--------------------------------------------------------------------------
	public sealed class ValdazaLeftMenuExtState : ValdazaState {
		/// <summary>
		/// Stored at construction; Init matches the context against its own widget_name argument,
		/// not this field.
		/// </summary>
		private string _widget_name;

		//openNodeList
		private UbiHashtable _openNode;
		/// <summary>
		/// Set by Init after a matching context; no member here clears it.
		/// </summary>
		private bool _hasChange;
		/// <summary>
		/// When false, each new selection closes the previously selected node before toggling the
		/// new one.
		/// </summary>
		private bool _isMultiOpen;
		private string _selectNode;
		//-------------------------------------------------------------------------
		/// <summary> 
		/// ValdazaLeftMenuExtState constructor
		/// </summary>
		//-------------------------------------------------------------------------
		public ValdazaLeftMenuExtState(string widget_name, bool isMultiOpen) {
			_widget_name = widget_name;
			_openNode = new UbiHashtable();
			_isMultiOpen = isMultiOpen;
		}

		//--------------------------------------------------------------------------
		/// <summary> 
		/// Init a state from session.
		/// </summary>
		/// <returns>
		/// Can be STATE_NONE : no update
		///        STATE_UPDATE : update server with current state
		///        STATE_UPDATE_NORENDER: update server with current state but do ot render html
		/// </returns>
		//--------------------------------------------------------------------------
		public int Init(ValdazaSession session, string widget_name) {

			// With no such context in the session there is nothing to apply, so no update is
			// requested.
			ValdazaSubSessionStateLeftMenuModContext ctx = (ValdazaSubSessionStateLeftMenuModContext) session.GetOpenContext(typeof(ValdazaSubSessionStateLeftMenuModContext), false);
			if (ctx == null)
				return StateManager.STATE_NONE;

			//fix problem with multiple LeftMenuExt
			if (ctx.Source == null)
				return StateManager.STATE_NONE;


			// Contexts aimed at another menu widget are ignored, so several left menus do not
			// toggle each other's nodes.
			if (!ctx.Source.Equals(widget_name))
				return StateManager.STATE_NONE;

			// Runs only in single-open mode, and only when there is both an earlier and a new
			// selection; an open previous node is closed.
			if(_selectNode!=null && ctx.SelectNode!=null && !_isMultiOpen)
			if (UbiBoolean.Unbox(_openNode[_selectNode]))
				_openNode[_selectNode] = UbiBoolean.False;

			// Toggle rule: no entry opens, open closes, closed opens. Example: selecting A twice
			// gives True then False. In single-open mode with A open, selecting B closes A and
			// opens B, while reselecting A closes it and then reopens it.
			_selectNode = ctx.SelectNode;
			if (_selectNode!=null)
			{
				object stateNode = _openNode[_selectNode];
				if(stateNode ==null)
					stateNode = UbiBoolean.True;
				else if(UbiBoolean.Unbox(stateNode))
					stateNode = UbiBoolean.False;
				else
					stateNode = UbiBoolean.True;			
				
				_openNode[_selectNode] = stateNode;
				
			}

			// Set even when the context has no selected node.
			_hasChange = true;

			// NoRender asks for a server state update without HTML; otherwise a normal update.
			if (ctx.NoRender)
				return StateManager.STATE_UPDATE_NORENDER;

			//UpdateFlow
			return StateManager.STATE_UPDATE ;

		}

		//--------------------------------------------------------------------------
		/// <summary> Required method for state objest. </summary>
		//--------------------------------------------------------------------------
		public string Key {
			get {return "";}
		}

		//--------------------------------------------------------------------------
		/// <summary> 
		/// Should return true if the state is different from the one currently used
		/// </summary>
		//--------------------------------------------------------------------------
		public bool HasChange() {
			return _hasChange;
		}
		//--------------------------------------------------------------------------

		public string SelectNode {
			get {
				return _selectNode;
			}
			set {
				_selectNode = value;
			}
		}
		
		//--------------------------------------------------------------------------

		public bool GetIsDefine(string nodeName) {
			bool ret = false;
			// Any stored entry, open or closed, counts as defined.
			object state = _openNode[nodeName];
			if (state != null) {
				ret = true;
			}

			return ret;
		}

		//--------------------------------------------------------------------------

		public bool GetIsOpen(string nodeName) {
			bool ret = false;
			object state = _openNode[nodeName];
			// A node with no entry counts as closed.
			if (state != null && UbiBoolean.Unbox(state)) {
				ret = true;
			}
			return ret;
		}
		//--------------------------------------------------------------------------

		public void SetIsOpen(string nodeName, bool state) {
			object objstate = UbiBoolean.False;
			if (state)
				objstate = UbiBoolean.True;
			
			 _openNode[nodeName] = objstate;

			
		}
		//--------------------------------------------------------------------------

		public void CloseOpenNode() {

			//scan hashtable and set each openstate to false
			Hashtable _curOpenNode = (Hashtable)_openNode.Clone();
			// The loop walks a copy because it writes to the table; entries stay present as False,
			// so GetIsDefine still returns true for them.
			foreach(string key in _curOpenNode.Keys)
				_openNode[key] = UbiBoolean.False;

		}

		public bool IsMultiOpen{
			get {return _isMultiOpen;}
		}
	} // class ValdazaLeftMenuExtState
}// namespace
