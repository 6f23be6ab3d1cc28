/*
 * Static string constants shared by the layout tags: a resource prefix and type, layout type
 * names, attribute names read from layout tags, target kinds and parameter names. Every member is
 * static readonly, so the values are fixed once the class is loaded and callers read them through
 * the type name. The zone association elements in this package use ATTR_ZONE_NAME, ATTR_ACTION,
 * ATTR_PARAM_NAME and ATTR_PARAM_VALUE only to name the missing attribute in their compile errors.
 */
using System;

namespace Valdaza.Kernel.Tags.LayoutV2
{
	public class LayoutStrings
	{
		/// <summary>
		/// Every member is static, so an instance made through this public constructor carries no
		/// state of its own.
		/// </summary>
		public LayoutStrings()
		{
		}

		/// <summary>
		/// Same text as the prefix written literally into the aliases in LayoutV2TagsPackage.Init
		/// (all but "layout"). Those aliases do not read this field, so changing it here leaves
		/// them as they are.
		/// </summary>
		public static readonly String LAYOUT_RESOURCE_PREFIX = "valdaza-layout:";

		/// <summary>
		/// Same text as the bare alias that LayoutV2TagsPackage.Init gives to the ValdazaLayout
		/// factory.
		/// </summary>
		public static readonly String RESOURCE_TYPE_LAYOUT = "layout";

		/// <summary>
		/// Matches the C# namespace that these classes are declared in.
		/// </summary>
		public static readonly String LAYOUT_namespace = "Valdaza.Kernel.Tags.LayoutV2";

		// layout types

		public static readonly String VALDAZA = "valdaza";

		public static readonly String LAYOUT_PACKAGE_PREFIX = "";

		public static readonly String LAYOUT_DEFAULT = "DefaultLayout";

		public static readonly String LAYOUT_GRID = "GridLayout";

		public static readonly String LAYOUT_XY = "XYLayout";

		public static readonly String LAYOUT_ARRAY = "ArrayLayout";

		public static readonly String LAYOUT_REGION  = "RegionLayout";

		// zone attributes

		public static readonly String ATTR_ZONE_NAME = "zoneName";

		/// <summary>
		/// Named in the error ValdazaAssocZoneParam raises when its paramName value resolves to
		/// null; ATTR_PARAM_VALUE below plays the same part for paramValue.
		/// </summary>
		public static readonly String ATTR_PARAM_NAME = "paramName";

		public static readonly String ATTR_PARAM_VALUE = "paramValue";

		public static readonly String ATTR_START_TAG_REF = "startTagRef";

		public static readonly String ATTR_START_TAG_TYPE = "startTagType";

		public static readonly String ATTR_START_TAG_COUNT = "startTagCount";

		public static readonly String ATTR_END_TAG_REF = "endTagRef";

		public static readonly String ATTR_END_TAG_TYPE = "endTagType";

		public static readonly String ATTR_END_TAG_COUNT = "endTagCount";

		public static readonly String ATTR_TAG_REF = "tagRef";

		public static readonly String ATTR_TAG_TYPE = "tagType";

		public static readonly String ATTR_TAG_COUNT = "tagCount";

		/// <summary>
		/// Holds the same text as ATTR_ZONE_NAME, so both constants refer to one attribute name.
		/// </summary>
		public static readonly String ATTR_TAG_ZONE_NAME = "zoneName";

		public static readonly String ATTR_ACTION = "action";

		/// <summary>
		/// Same text as TARGET_TYPE_TYPE; the two constants differ only by name.
		/// </summary>
		public static readonly String ATTR_TYPE = "type";

		// project ide attribute

		public static readonly String ATTR_CELLPADDING = "cellpadding";

		public static readonly String ATTR_CELLSPACING = "cellspacing";

		public static readonly String ATTR_CLASS = "class";

		public static readonly String ATTR_BACKGROUND = "background";

		public static readonly String ATTR_IMAGE = "image";

		// border attributes

		public static readonly String ATTR_BORDERCOLOR = "border-color";

		public static readonly String ATTR_BORDERCOLORDARK = "borderDarkColor";

		public static readonly String ATTR_BORDERCOLORLIGHT = "borderLightColor";

		// cell attributes

		public static readonly String ATTR_NOWRAP = "nowrap";

		/// <summary>
		/// The pos, x, y, z, w, h and mode values below are the same names that
		/// ValdazaAssocZonePosition's factory registers for its properties.
		/// </summary>
		public static readonly String ATTR_POS = "pos";

		public static readonly String ATTR_X = "x";

		public static readonly String ATTR_Y = "y";

		public static readonly String ATTR_Z = "z";

		public static readonly String ATTR_W = "w";

		public static readonly String ATTR_H = "h";

		public static readonly String ATTR_MODE = "mode";

		public static readonly String ATTR_WIDTH = "width";

		public static readonly String ATTR_HEIGHT = "height";

		public static readonly String ATTR_BORDER = "border";

		public static readonly String ATTR_STYLE = "style";

		public static readonly String ATTR_ROWSPAN = "rowspan";

		public static readonly String ATTR_COLSPAN = "colspan";

		public static readonly String ATTR_VALIGN = "valign";

		public static readonly String ATTR_TEXT = "text";

		public static readonly String ATTR_SCROLL = "scroll";

		public static readonly String ATTR_FORCEBORDER = "forceBorder";

		public static readonly String ATTR_BORDERLEVEL = "borderLevel";

		public static readonly String ATTR_VALDAZA_EDIT_GROUP = "valdazaEditGroup";

		public static readonly String ATTR_VALDAZA_EDIT_IMAGE = "valdazaEditImage";

		public static readonly String ATTR_VALDAZA_EDIT_PARENT_ELEMENT = "valdazaEditParentElement";

		public static readonly String ATTR_ALIGN = "align";

		public static readonly String ATTR_BGCOLOR = "bgcolor";

		// param stuff

		public static readonly String PARAM_BGCOLOR = "bgcolor";

		public static readonly String ATTR_ZINDEX = "zIndex";

		public static readonly String ATTR_STRETCH = "stretch";

		// general stuff

		public static readonly String TARGET_TYPE_ID = "id";

		public static readonly String TARGET_TYPE_NAME = "name";

		public static readonly String TARGET_TYPE_TYPE = "type";

		public static readonly String TARGET_TYPE_ALL = "all";
		
		// Parameter names

		public static readonly String PARAM_BORDER = "border";
		
		public static readonly String PARAM_HEIGHT = "height";
		
		public static readonly String PARAM_WIDTH = "width";

		public static readonly String PARAM_NUM_ROWS = "numRows";

		public static readonly String PARAM_NUM_COLS = "numCols";
	
	}
}
