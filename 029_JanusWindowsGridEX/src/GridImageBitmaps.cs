/*
 * Serves the grid's bitmaps from one resource set. Every accessor asks a single, lazily built
 * ResourceManager, keyed to the GridImages type, for a fixed entry name and casts the result to
 * Bitmap. The manager and the lookup culture are static fields shared by all accessors, so setting
 * Culture once changes the culture that every later lookup uses. No call order is required:
 * whichever accessor runs first builds the manager. Nothing is cached in this class, so each call
 * goes back to the ResourceManager.
 */
namespace Janus.Windows.GridEX
{
    internal class GridImageBitmaps
    {
        /// <summary>
        /// Null until ResourceManager is first read. After that it holds the one manager that every
        /// accessor uses, and nothing here resets it.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null by default. ResourceManager.GetObject treats a null culture as the current thread's
        /// UI culture, so lookups follow the UI language until Culture is set.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Every member is static, so an instance holds no state and none is needed to reach the
        /// images.
        /// </summary>
        internal GridImageBitmaps()
        {
        }
        /// <summary>
        /// All accessors go through this property rather than the field, so the first read from any
        /// of them creates the manager.
        /// </summary>
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Builds the manager on the first read and returns the same one afterwards. The
                // Type argument makes the manager look for resources named after GridImages' full
                // name in GridImages' assembly, so moving or renaming GridImages changes where
                // every accessor below searches.
                if (object.ReferenceEquals(resourceMan,null)) {
                    System.Resources.ResourceManager temp;
                    temp = new System.Resources.ResourceManager(typeof(GridImages));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Whatever is assigned here becomes the culture argument of every later GetObject call in
        /// this class. Assigning null goes back to the current UI culture.
        /// </summary>
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The C# name needs its leading underscore because an identifier can't start with a digit,
        /// but the key passed to GetObject has none. This accessor and the next are the only ones
        /// whose key differs from their method name.
        /// </summary>
        internal static System.Drawing.Bitmap _156_1310_A_SortAscending() {
            // GetObject returns null when no entry matches this exact name (case-sensitive by
            // default), and casting null yields null rather than throwing. An entry of another
            // type under this name makes the cast throw InvalidCastException.
            object obj = ResourceManager.GetObject("156_1310_A_SortAscending", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Same pattern as the ascending accessor above: the key has no leading underscore, and the
        /// result is null when the entry is absent.
        /// </summary>
        internal static System.Drawing.Bitmap _156_1310_A_SortDescending() {
            object obj = ResourceManager.GetObject("156_1310_A_SortDescending", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// From here on each key is the method name itself, leading underscore included. Renaming a
        /// method leaves its lookup unchanged, while editing the string changes which entry it
        /// loads.
        /// </summary>
        internal static System.Drawing.Bitmap _16_Plus_uncheck() {
            object obj = ResourceManager.GetObject("_16_Plus_uncheck", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// The trailing 1 makes this a separate entry from _16_Plus_uncheck. Each is looked up on
        /// its own, and nothing here relates their contents.
        /// </summary>
        internal static System.Drawing.Bitmap _16_Plus_uncheck1() {
            object obj = ResourceManager.GetObject("_16_Plus_uncheck1", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Check and uncheck are separate keys. No accessor takes a state argument, so the caller
        /// chooses which one to call.
        /// </summary>
        internal static System.Drawing.Bitmap _16_Minus_check() {
            object obj = ResourceManager.GetObject("_16_Minus_check", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_Minus_uncheck() {
            object obj = ResourceManager.GetObject("_16_Minus_uncheck", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Another independent entry, distinct from _16_Minus_uncheck only by its key string.
        /// </summary>
        internal static System.Drawing.Bitmap _16_Minus_uncheck1() {
            object obj = ResourceManager.GetObject("_16_Minus_uncheck1", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Hover, Normal and Opened are three separate entries for each sort direction. No accessor
        /// derives one state's image from another, so each must exist in the resources on its own.
        /// </summary>
        internal static System.Drawing.Bitmap _16_SortAscending_Hover() {
            object obj = ResourceManager.GetObject("_16_SortAscending_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_SortAscending_Normal() {
            object obj = ResourceManager.GetObject("_16_SortAscending_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_SortAscending_Opened() {
            object obj = ResourceManager.GetObject("_16_SortAscending_Opened", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Mirrors the ascending trio above under its own three keys. A missing entry shows up as
        /// null only when its own accessor runs.
        /// </summary>
        internal static System.Drawing.Bitmap _16_SortDescending_Hover() {
            object obj = ResourceManager.GetObject("_16_SortDescending_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_SortDescending_Normal() {
            object obj = ResourceManager.GetObject("_16_SortDescending_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_SortDescending_Opened() {
            object obj = ResourceManager.GetObject("_16_SortDescending_Opened", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Sits apart from the other Plus entries in the listing but follows the same pattern. The
        /// order of members in the class has no effect on lookup.
        /// </summary>
        internal static System.Drawing.Bitmap _16_Plus_check1() {
            object obj = ResourceManager.GetObject("_16_Plus_check1", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// The number at the start of each name is part of the key and must match the resource
        /// entry character for character.
        /// </summary>
        internal static System.Drawing.Bitmap _32_Blank_Normal() {
            object obj = ResourceManager.GetObject("_32_Blank_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _32_Blank_Hover() {
            object obj = ResourceManager.GetObject("_32_Blank_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// BackColor, Color and ChartType each appear here in only one state, so no Normal or Hover
        /// counterpart can be fetched for them through this class.
        /// </summary>
        internal static System.Drawing.Bitmap _32_BackColor_Hover() {
            object obj = ResourceManager.GetObject("_32_BackColor_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _32_Color_Normal() {
            object obj = ResourceManager.GetObject("_32_Color_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _32_ChartType_Hover() {
            object obj = ResourceManager.GetObject("_32_ChartType_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// In the plain _24_ set, only GridExpandAll has an Opened entry. The Transparent set
        /// further down has one for each of its images.
        /// </summary>
        internal static System.Drawing.Bitmap _24_Filtering_Normal() {
            object obj = ResourceManager.GetObject("_24_Filtering_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// FitToSize and Field have no _Transparent counterparts below, so there is no transparent
        /// entry to ask for these two.
        /// </summary>
        internal static System.Drawing.Bitmap _24_FitToSize_Hover() {
            object obj = ResourceManager.GetObject("_24_FitToSize_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_FitToSize_Normal() {
            object obj = ResourceManager.GetObject("_24_FitToSize_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Font_Normal() {
            object obj = ResourceManager.GetObject("_24_Font_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Field_Normal() {
            object obj = ResourceManager.GetObject("_24_Field_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_File_Normal() {
            object obj = ResourceManager.GetObject("_24_File_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// The expand, collapse, group, headers and rows-underline images each come as separate
        /// Normal and Hover entries scattered through this group, not kept side by side.
        /// </summary>
        internal static System.Drawing.Bitmap _24_GridCollapseAll_Normal() {
            object obj = ResourceManager.GetObject("_24_GridCollapseAll_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridExpandAll_Hover() {
            object obj = ResourceManager.GetObject("_24_GridExpandAll_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridExpandAll_Normal() {
            object obj = ResourceManager.GetObject("_24_GridExpandAll_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridGroupExpandCollapsed_Normal() {
            object obj = ResourceManager.GetObject("_24_GridGroupExpandCollapsed_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridHeaders_Normal() {
            object obj = ResourceManager.GetObject("_24_GridHeaders_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridRowsUnderline_Normal() {
            object obj = ResourceManager.GetObject("_24_GridRowsUnderline_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Option_Normal() {
            object obj = ResourceManager.GetObject("_24_Option_Normal", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// The Hover entries of File, Filtering, Field, Option and Font follow the Normal ones
        /// listed above, each under its own key.
        /// </summary>
        internal static System.Drawing.Bitmap _24_File_Hover() {
            object obj = ResourceManager.GetObject("_24_File_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Filtering_Hover() {
            object obj = ResourceManager.GetObject("_24_Filtering_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Field_Hover() {
            object obj = ResourceManager.GetObject("_24_Field_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Option_Hover() {
            object obj = ResourceManager.GetObject("_24_Option_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Font_Hover() {
            object obj = ResourceManager.GetObject("_24_Font_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// This is the only Opened image in the plain _24_ set.
        /// </summary>
        internal static System.Drawing.Bitmap _24_GridExpandAll_Opened() {
            object obj = ResourceManager.GetObject("_24_GridExpandAll_Opened", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridCollapseAll_Hover() {
            object obj = ResourceManager.GetObject("_24_GridCollapseAll_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridGroupExpandCollapsed_Hover() {
            object obj = ResourceManager.GetObject("_24_GridGroupExpandCollapsed_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridHeaders_Hover() {
            object obj = ResourceManager.GetObject("_24_GridHeaders_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridRowsUnderline_Hover() {
            object obj = ResourceManager.GetObject("_24_GridRowsUnderline_Hover", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// The _Transparent set has 27 accessors: one for each of GridExpandAll, GridCollapseAll,
        /// GridGroupExpandCollapsed, GridHeaders, GridRowsUnderline, Filtering, Option, Font and
        /// File, in each of the Normal, Hover and Opened states. Each is its own entry, and nothing
        /// here derives a transparent image from a plain one.
        /// </summary>
        internal static System.Drawing.Bitmap _24_GridExpandAll_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridExpandAll_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridExpandAll_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridExpandAll_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridExpandAll_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridExpandAll_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridCollapseAll_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridCollapseAll_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridCollapseAll_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridCollapseAll_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridCollapseAll_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridCollapseAll_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridGroupExpandCollapsed_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridGroupExpandCollapsed_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridGroupExpandCollapsed_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridGroupExpandCollapsed_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridGroupExpandCollapsed_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridGroupExpandCollapsed_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// The GridHeaders triple follows the same Normal, Hover, Opened order as the triples
        /// before it. The order is only layout; each key stands alone.
        /// </summary>
        internal static System.Drawing.Bitmap _24_GridHeaders_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridHeaders_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridHeaders_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridHeaders_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridHeaders_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridHeaders_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridRowsUnderline_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridRowsUnderline_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridRowsUnderline_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridRowsUnderline_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_GridRowsUnderline_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_GridRowsUnderline_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Filtering, Option, Font and File close the transparent set, three states each. Field and
        /// FitToSize have plain entries but none here.
        /// </summary>
        internal static System.Drawing.Bitmap _24_Filtering_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_Filtering_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Filtering_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_Filtering_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Filtering_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_Filtering_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Option_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_Option_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Option_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_Option_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Option_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_Option_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Font_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_Font_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Font_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_Font_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_Font_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_Font_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_File_Normal_Transparent() {
            object obj = ResourceManager.GetObject("_24_File_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_File_Hover_Transparent() {
            object obj = ResourceManager.GetObject("_24_File_Hover_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _24_File_Opened_Transparent() {
            object obj = ResourceManager.GetObject("_24_File_Opened_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Four entries, one for each alignment: Center, Full, Left and Right.
        /// </summary>
        internal static System.Drawing.Bitmap _16_AlignText_Center() {
            object obj = ResourceManager.GetObject("_16_AlignText_Center", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_AlignText_Full() {
            object obj = ResourceManager.GetObject("_16_AlignText_Full", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_AlignText_Left() {
            object obj = ResourceManager.GetObject("_16_AlignText_Left", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _16_AlignText_Right() {
            object obj = ResourceManager.GetObject("_16_AlignText_Right", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Twelve accessors, one for each alignment combined with ActivePage, InactivePage and
        /// NearActivePage. A combination missing from the resource file surfaces as null only when
        /// that exact accessor runs.
        /// </summary>
        internal static System.Drawing.Bitmap _20_AlignText_Center_ActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Center_ActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Center_InactivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Center_InactivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Center_NearActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Center_NearActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Full_ActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Full_ActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Full_InactivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Full_InactivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Full_NearActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Full_NearActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Left_ActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Left_ActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Left_InactivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Left_InactivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Left_NearActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Left_NearActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Right_ActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Right_ActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Right_InactivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Right_InactivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap _20_AlignText_Right_NearActivePage() {
            object obj = ResourceManager.GetObject("_20_AlignText_Right_NearActivePage", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Its key carries an extra prefix and differs from
        /// _24_GridGroupExpandCollapsed_Normal_Transparent, so the two load separate entries even
        /// though the rest of the name matches.
        /// </summary>
        internal static System.Drawing.Bitmap GridEX_3_0_3_24_GridGroupExpandCollapsed_Normal_Transparent() {
            object obj = ResourceManager.GetObject("GridEX_3_0_3_24_GridGroupExpandCollapsed_Normal_Transparent", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Adding an image takes both a resource entry under the exact key and an accessor like
        /// this one, since nothing here enumerates the resources by name.
        /// </summary>
        internal static System.Drawing.Bitmap _16_Chart_Area() {
            object obj = ResourceManager.GetObject("_16_Chart_Area", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
}
