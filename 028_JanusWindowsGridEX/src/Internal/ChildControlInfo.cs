/*
 * Holds where one child item sits on screen (location, size and header height) and which table and
 * row it belongs to. Its Janusk interface methods just forward to the public members. Bounds come
 * from location and size, and the content bounds leave out the header strip at the top. Assigning
 * ChildGrid hides the new grid and adds it to the owning table's GridEX controls; DisposeChildGrid
 * disposes it and clears the reference.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
	internal class ChildControlInfo : Janusk
	{
		#region Fields
		internal ArrayList items;
        internal GridEXTable table;
        internal int headerHeight;
		internal int spacing;
        internal Size size;
        internal Janusy kind;
		internal Point location;
		internal GridEXRow row;
		private GridEX childGrid;
		internal Januso column;
        #endregion

		#region Properties

		#region Public properties

        public GridEXTable Table
        {
            get
            {
                return this.table;
            }
        }

		GridEXTable Janusk.GetTable() { return this.Table; }

		/// <summary>
		/// Returns -1 when no row is attached, otherwise the row's Position.
		/// </summary>
		public int RowPosition
		{
			get
			{
				if (this.row != null)
					return this.row.Position;

				return -1;
			}
		}

        public GridEXRow GridEXRow
		{
			get
			{
                return this.row;
			}
		}

		GridEXRow Janusk.GetRow() { return this.GridEXRow; }

		internal Rectangle GetBounds()
		{
			Rectangle rect = new Rectangle(location, new Size(size.Width, size.Height));
			return rect;
		}

        /// <summary>
        /// Content starts headerHeight below location and is that much shorter, e.g. location
        /// (10,20), size 100x50, headerHeight 15 gives (10,35,100,35).
        /// </summary>
        internal Rectangle GetContentBounds()
        {
            Rectangle rect = new Rectangle(location.X, location.Y + headerHeight,
                size.Width, size.Height - headerHeight);
            return rect;
        }

		#endregion

		#endregion

		#region Methods
		/// <summary>
		/// Rectangle is a struct, so Offset changes only the copy; e.g. (5,5,20,10) with location
		/// (100,40) returns (105,45,20,10).
		/// </summary>
		public Rectangle GetItemRect(Rectangle rect)
		{
			rect.Offset(location);
			return rect;
		}

		Rectangle Janusk.GetItemRect(Rectangle rect) { return GetItemRect(rect); }

        internal int Height { get { return size.Height; } }
        internal int Width { get { return size.Width; } set { size.Width = value; } }
		#endregion

		#region Child grid

		public GridEX ChildGrid
		{
			get
			{
				return this.childGrid;
			}
			set
			{
				// Reassigning the same grid does nothing; a new non-null grid is hidden and added
				// to the controls only when both table and its GridEX exist.
				if (this.childGrid != value)
				{
					this.childGrid = value;
					if (this.childGrid != null)
					{
						this.childGrid.Visible = false;
						if (this.table != null)
						{
							GridEX grid1 = this.table.GridEX;
							if (grid1 != null)
							{
								grid1.Controls.Add(this.childGrid);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The field is nulled after disposal, so a second call does nothing.
		/// </summary>
		public void DisposeChildGrid()
		{
			if (this.childGrid != null)
			{
				this.childGrid.Dispose();
				this.childGrid = null;
			}
		}
		#endregion
	}
}
