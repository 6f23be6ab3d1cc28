/*
 * Tells the page parser which type to build for each child tag inside grid markup. Init first runs
 * the base setup and then fills the tagTypes table. GetChildControlType matches a tag against that
 * table without regard to case. When a tag maps to GridEXFormatStyle or one of its base types, it
 * adds a FormatStyleType attribute holding the tag name. Many style tags share one type this way
 * but keep their role. Tags not in the table go to the base builder.
 */
using System;
using System.Collections;
using System.Web.UI;


namespace Janus.Web.GridEX.Design
{
	internal class GridEXControlBuilder : ControlBuilder
	{
		/// <summary>
		/// Keys are tag names and values are Type objects. Several keys map to the same type, so
		/// the key alone tells those style tags apart.
		/// </summary>
		private Hashtable tagTypes;
		

		public GridEXControlBuilder()
		{
			this.tagTypes = new Hashtable();
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so this must run only once per builder
		/// instance, which is the call in Init.
		/// </summary>
		private void InitializeTagTypes()
		{			
			this.tagTypes.Add("GridEXColumn", typeof(GridEXColumn));			
			this.tagTypes.Add("GridEXCustomGroup", typeof(GridEXCustomGroup));
			this.tagTypes.Add("GridEXFormatCondition", typeof(GridEXFormatCondition));
			this.tagTypes.Add("GridEXGroup", typeof(GridEXGroup));
			this.tagTypes.Add("GridEXGroupHeaderTotal", typeof(GridEXGroupHeaderTotal));
			this.tagTypes.Add("GridEXSortKey", typeof(GridEXSortKey));
			this.tagTypes.Add("GridEXStoredFilter", typeof(GridEXStoredFilter));

			this.tagTypes.Add("GridEXColumnSet", typeof(GridEXColumnSet));
			this.tagTypes.Add("GridEXTable", typeof(GridEXTable));
			this.tagTypes.Add("GridEXDataKeyMember", typeof(GridEXDataKeyMember));
			this.tagTypes.Add("GridEXFormatStyle", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXAddNewRecordNew", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXAddNewRecordSelected", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXAddNewRecordActive", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXAddNewRecordActiveNoFocus", typeof(GridEXFormatStyle));
            this.tagTypes.Add("GridEXAddNewRecordInactive", typeof(GridEXFormatStyle));
            this.tagTypes.Add("GridEXInvalidEditValue", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXEmptyRow", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXFilterRow", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXFixedEmptyRow", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXSelfReferencingSettings", typeof(GridEXSelfReferencingSettings));

			this.tagTypes.Add("GridEXFoldingRow", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXGroupBoxRow", typeof(GridEXFormatStyle));
			this.tagTypes.Add("GridEXFilterCondition", typeof(GridEXFilterCondition));
			// In the designer the preview row template tag maps to JNSN, and at run time it maps
			// to GridEXPreviewRowTemplate.
			if (base.InDesigner)
			{
				this.tagTypes.Add("GridEXPreviewRowTemplate", typeof(JNSN));
			}
			else
			{
				this.tagTypes.Add("GridEXPreviewRowTemplate", typeof(GridEXPreviewRowTemplate));
			}			
		}

		/// <summary>
		/// Scans the keys in turn with a case-insensitive compare. On a match it rewrites tagName
		/// to the stored casing, so "gridexemptyrow" becomes "GridEXEmptyRow". It returns null when
		/// nothing matches.
		/// </summary>
		private Type FindTagType(ref string tagName)
		{
			foreach(string key in this.tagTypes.Keys)
			{
				if (string.Compare(key, tagName, true) == 0)
				{
					tagName = key;
					return (Type)this.tagTypes[key];
				}
			}
			return null;
		}

		public override Type GetChildControlType(string tagName, IDictionary attribs)
		{
			Type childType = this.FindTagType(ref tagName);
            if(childType != null)
            {
                // The test holds for GridEXFormatStyle itself or any type it derives from. An
                // explicit FormatStyleType in the markup is never overwritten. The value added is
                // the tag name with its casing already corrected.
                if(childType.IsAssignableFrom(typeof(GridEXFormatStyle)) && !attribs.Contains("FormatStyleType"))
                {
                    attribs.Add("FormatStyleType", tagName);
                }                
            }
            else
            {
                // Unmatched tags keep their original casing here because FindTagType changes
                // tagName only on a match.
                childType = base.GetChildControlType(tagName, attribs);    
            }            
			return childType;
		}

		public override void AppendSubBuilder(ControlBuilder subBuilder)
		{
			base.AppendSubBuilder(subBuilder);
		}

		public override void Init(TemplateParser parser, ControlBuilder parentBuilder, Type type, string tagName, string id, IDictionary attribs)
		{
			// The base builder is initialised before the table is filled. Lookups only happen
			// later, during child parsing.
			base.Init(parser, parentBuilder, type, tagName, id, attribs);
			this.InitializeTagTypes();
		}


	}
}
