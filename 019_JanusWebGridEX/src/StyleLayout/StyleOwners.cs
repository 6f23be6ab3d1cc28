using System.Web;
using System.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using Janus.Web.GridEX.StyleLayout;
#if EMBEDDER
#else
#endif

namespace Janus.Web.GridEX.StyleLayout
{
	#region StyleOwner

	public class StyleOwner 
	{
		protected string mCssNameMZ;

        protected bool mDefinitionApplied;
        
        protected GridEXFormatStyle mFormatStyle;

		protected internal string mCssName = string.Empty;

		protected internal string mCoreCssName = string.Empty;

		protected internal string mChildCssName = string.Empty;

		public StyleOwner()
		{
		}


		public StyleOwner(GridEXFormatStyle formatStyle) : this()
		{
			mFormatStyle = formatStyle;
		}

		public virtual string CssName
		{
			get
			{
				if (mCssName == string.Empty)
				{
					if (mFormatStyle.Z())
					{
						mCssName = mFormatStyle.CssClass;
					}
				}
				return mCssName;
			}
			set { mCssName = value; }
		}


		public virtual string CoreCssName
		{
			get { return mCoreCssName; }
			set { mCoreCssName = value; }
		}


		public virtual string ChildCssName
		{
			get { return mChildCssName; }
			set { mChildCssName = value; }
		}

		public virtual string CssNameMZ
		{
			get { return mCssNameMZ; }
		}

		
		public bool DefinitionApplied
		{
			get { return mDefinitionApplied; }
			set { mDefinitionApplied = value; }
		}


		public GridEXFormatStyle FormatStyle
		{
			get { return mFormatStyle; }
		}

		
		public bool IsCustomStyle
		{
			get { return mFormatStyle.Z(); }
		}
	}

	#endregion
	

	#region ColumnHeaderStyleOwner

	internal class ColumnHeaderStyleOwner : StyleOwner
	{
		public ColumnHeaderStyleOwner(GridEXFormatStyle formatStyle) : base(formatStyle)
		{
		}
        
		public override string ChildCssName
		{
			get
			{
				if (mFormatStyle.Z())
					return string.Empty;

				if (mChildCssName == string.Empty)
				{
                    mChildCssName = string.Format("{0}Child", mCoreCssName);
				}
				return mChildCssName;
			}
		}

		public override string CssNameMZ
		{
			get
			{
                return GridEXHelper.ToClientName(string.Format("{0}MZ", mCoreCssName));
			}
		}
	}
	#endregion
}
