/*
 * Padding of the panel manager's outer div:
 * four pixel edges kept in view state and in the layout; ToCssValue() gives the CSS padding value that
 * UIPanelManager.AddAttributesToRender writes, and UIPanelGroup subtracts Left and Right from the
 * root group's width.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.Dock
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PanelPadding : IJanusXmlLayoutsSupport, IStateManager {

		private StateBag _viewState = null;
		private bool _isTrackingViewState = false;

		public PanelPadding()
		{
		}

		private StateBag ViewState {
			get {
				if ( this._viewState == null ) {
					this._viewState = new StateBag();
					if ( this._isTrackingViewState )
						((IStateManager)this._viewState).TrackViewState();
				}
				return this._viewState;
			}
		}

		private int GetEdge(string name) {
			object o = this.ViewState[name];
			return o == null ? 0 : (int)o;
		}

		private void SetEdge(string name, int value) {
			if ( value < 0 )
				throw new ArgumentOutOfRangeException(name);
			this.ViewState[name] = value;
		}

		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		public int Left {
			get { return this.GetEdge("Left"); }
			set { this.SetEdge("Left", value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		public int Top {
			get { return this.GetEdge("Top"); }
			set { this.SetEdge("Top", value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		public int Right {
			get { return this.GetEdge("Right"); }
			set { this.SetEdge("Right", value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		public int Bottom {
			get { return this.GetEdge("Bottom"); }
			set { this.SetEdge("Bottom", value); }
		}

		/// <summary>
		/// The CSS padding value, top right bottom left, in pixels.
		/// </summary>
		internal string ToCssValue() {
			return string.Format(CultureInfo.InvariantCulture, "{0}px {1}px {2}px {3}px", this.Top, this.Right, this.Bottom, this.Left);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", this.Left, this.Top, this.Right, this.Bottom);
		}

		#region IJanusXmlLayoutsSupport implementation
		string IJanusXmlLayoutsSupport.Identifier {
			get { return null; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection {
			get { return false; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
			if ( this.Left != 0 ) writer.AddValue("Left", this.Left);
			if ( this.Top != 0 ) writer.AddValue("Top", this.Top);
			if ( this.Right != 0 ) writer.AddValue("Right", this.Right);
			if ( this.Bottom != 0 ) writer.AddValue("Bottom", this.Bottom);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
			this.Left = (int)JanusLayoutReader.GetPropertyValue(reader, "Left", typeof(int), 0);
			this.Top = (int)JanusLayoutReader.GetPropertyValue(reader, "Top", typeof(int), 0);
			this.Right = (int)JanusLayoutReader.GetPropertyValue(reader, "Right", typeof(int), 0);
			this.Bottom = (int)JanusLayoutReader.GetPropertyValue(reader, "Bottom", typeof(int), 0);
		}
		#endregion IJanusXmlLayoutsSupport implementation

		#region IStateManager
		bool IStateManager.IsTrackingViewState {
			get { return this._isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state) {
			if ( state != null )
				((IStateManager)this.ViewState).LoadViewState(state);
		}

		object IStateManager.SaveViewState() {
			return this._viewState == null ? null : ((IStateManager)this._viewState).SaveViewState();
		}

		void IStateManager.TrackViewState() {
			this._isTrackingViewState = true;
			if ( this._viewState != null )
				((IStateManager)this._viewState).TrackViewState();
		}
		#endregion IStateManager
	}
}
