/*
 * Pairs a dock panel, fixed at construction, with a rectangle that starts empty and is changed
 * whole through Bounds or in parts through Location and Height.
 */
using System.Drawing;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Dock
{
	internal class JNSAE
	{
		UIPanelBase _panel;
		/// <summary>
		/// This stays a field because Location and Height modify the Rectangle struct in place,
		/// which a property returning a copy would not allow.
		/// </summary>
		Rectangle _rectangle;
        
        #region Constructor

		internal JNSAE(UIPanelBase panel)
		{
			_panel = panel;
		    Initialize();
		}

		private void Initialize()
		{}
		#endregion

        #region Properties

        internal UIPanelBase Panel
        {
            get { return _panel; }
        }

        internal Point Location
        {
            get { return _rectangle.Location; }
            set { _rectangle.Location = value; }
        }

        internal int Height
        {
            get { return _rectangle.Height; }
            set { _rectangle.Height = value; }
        }

        internal Rectangle Bounds
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        #endregion


        #region Drawing

		internal void Draw(Graphics graphics, Rectangle r)
		{
		}
		#endregion

	}
}
