/*
 * Renders a GridEX grid's calendar editor as server-side HTML: a strip with a text input and a
 * drop-down button image, a second div with a seven-row table, and this control's own div holding
 * a header, a day-name row, a six-by-seven grid of empty day cells and an optional Today/None
 * footer. OnPreRender builds six style classes scoped by ClientID. When Owner.S is false, it
 * registers them through Page.ClientScript together with a calendar script include and the current
 * culture's date data. When Owner.S is true, the style block is kept in _scriptST for Render to
 * write inline, and the culture data goes into Owner.ahr at the end of RenderContents. Render runs
 * OnPreRender itself when _Rend shows it has not yet run, so the style block exists on either
 * path. Month names, day names, first day of week and AM/PM designators all come from the request
 * thread's current culture at render time.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Janus.Web.Common;
using System.Globalization;
using System.Threading;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// A WebControl that renders as a div and reads most of its look from the owning GridEX:
    /// ControlStyle, EditorsFormatStyle, RightToLeft, HasVisualStyleVersion, IsCustom, SchemeItems
    /// and BuiltInTexts. Render and RenderContents read Owner on almost every step, so the owner
    /// passed to the constructor must be the grid this picker belongs to.
    /// </summary>
    internal class CalendarPicker : WebControl
    {
        /// <summary>
        /// Backing field for ActAsComboDropDown. It picks the ID format in the constructor and
        /// decides whether the rendered input gets the ReadOnly attribute and a cursor style.
        /// </summary>
        private bool actAsCombo;
        private GridEX owner;
        /// <summary>
        /// Filled by OnPreRender only when Owner.S is true, and written inline by Render. It stays
        /// null on the other path, and Render checks for that before writing.
        /// </summary>
        private StringBuilder _scriptST;
        /// <summary>
        /// Set to true at the end of OnPreRender. Render tests it and runs OnPreRender itself only
        /// while it is still false, so the style block is built once per pass.
        /// </summary>
        private bool _Rend;

        /// <summary>
        /// Public entry point. It delegates with false, so it always builds the non-combo picker.
        /// </summary>
        public CalendarPicker(GridEX gridex) : this(gridex, false) { }

        /// <summary>
        /// owner is stored before ActAsComboDropDown is read, because both ID branches format
        /// owner.ClientID. The two branches use different format strings, so a grid's combo picker
        /// and its normal picker get distinct IDs. Every id, class name and script key derived from
        /// ClientID below therefore differs between the two.
        /// </summary>
        internal CalendarPicker(GridEX gridex, bool actAsComboDropDown)
            : base(HtmlTextWriterTag.Div)
        {
            owner = gridex;
            ActAsComboDropDown = actAsComboDropDown;
            if (ActAsComboDropDown)
                ID = String.Format(a.ase(@"ᓤᒙᓦᓈᒬᓘᓖᓋᓘᒬᓊᓕᓎᓗᓍᓊᓛ"), owner.ClientID);
            else
                ID = String.Format(a.ase(@"ᓤᒙᓦᓈᒬᓊᓕᓎᓗᓍᓊᓛ"), owner.ClientID);
        }

        public GridEX Owner
        {
            get { return owner; }
        }

        internal bool ActAsComboDropDown
        {
            get { return actAsCombo; }
            set { actAsCombo = value; }
        }

        /// <summary>
        /// URL for the image in the header's first cell. It is resolved on each read by
        /// Owner.GetWebResourceUrl from a fixed embedded-resource name.
        /// </summary>
        private string PreviousImageUrl
        {
            get { return Owner.GetWebResourceUrl(a.ase(@"ᓓᓜᒹᓛᓎᓟᓒᓘᓞᓜᒶᓘᓗᓝᓑᒗᓐᓒᓏ")); }
        }

        /// <summary>
        /// URL for the image in the header's last cell, resolved the same way as PreviousImageUrl.
        /// </summary>
        private string NextImageUrl
        {
            get { return Owner.GetWebResourceUrl(a.ase(@"ᓓᓜᒷᓎᓡᓝᒶᓘᓗᓝᓑᒗᓐᓒᓏ")); }
        }

        /// <summary>
        /// WebControl calls this while opening this control's outer div inside base.Render, so
        /// every attribute queued here lands on that div. The width is fixed at 195px. The height
        /// is 250px for Mozilla-class browsers and 170px for all others. For example, the same
        /// picker renders 250px tall whenever JanusClient.SupportsMozilla(Owner) returns true.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // A new format style that takes the owner's ControlStyle settings. It is applied to
            // the writer only after the fixed styles and the width below have been queued.
            GridEXFormatStyle gridexadvstyle = new GridEXFormatStyle();
            gridexadvstyle.MergeWith(Owner.ControlStyle);
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
            writer.AddStyleAttribute(a.ase(@"ᓋᓘᓛᓍᓎᓛ"),
                string.Format(a.ase(@"ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.WindowFrame)));
            writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
            writer.AddStyleAttribute(a.ase(@"ᓙᓘᓜᓒᓝᓒᓘᓗ"), a.ase(@"ᓊᓋᓜᓘᓕᓞᓝᓎ"));
            writer.AddStyleAttribute(a.ase(@"ᓍᓒᓜᓙᓕᓊᓢ"), a.ase(@"ᓗᓘᓗᓎ"));
            writer.AddStyleAttribute(a.ase(@"ᓟᓒᓜᓒᓋᓒᓕᓒᓝᓢ"), a.ase(@"ᓑᓒᓍᓍᓎᓗ"));
            writer.AddStyleAttribute(a.ase(@"ᓣᒖᓒᓗᓍᓎᓡ"), a.ase(@"ᒚᒙᒙᒚ"));
            // Mozilla-class browsers also get one extra style pair that other browsers never
            // receive.
            if (IsMozilla)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height,
                    Unit.Pixel(250).ToString());
                writer.AddStyleAttribute(a.ase(@"ᒖᓖᓘᓣᒖᓞᓜᓎᓛᒖᓏᓘᓌᓞᓜ"), a.ase(@"ᓗᓘᓛᓖᓊᓕ"));
            }
            else
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height,
                    Unit.Pixel(170).ToString());
            }
            // Only right-to-left owners get this extra attribute. Left-to-right output omits it
            // entirely.
            if (Owner.RightToLeft)
            {
                writer.AddAttribute(a.ase(@"ᓍᓒᓛ"), a.ase(@"ᓛᓝᓕ"));
            }
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width,
                Unit.Pixel(195).ToString());
            gridexadvstyle.c(writer);
            // The name attribute repeats ClientID, and only for Mozilla-class browsers.
            if (Owner != null && IsMozilla)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID);
            }
            // Runs last, so WebControl's own id and style attributes are queued after the ones
            // above and go onto the same div.
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// Lets code in this assembly run OnPreRender directly. Once it has run, _Rend is true and
        /// Render does not repeat it.
        /// </summary>
        internal void RaisePreRender(EventArgs e)
        {
            OnPreRender(e);
        }

        /// <summary>
        /// Builds six style classes, each prefixed with the scoped name from CssClassNameHelper.a(ClientID,
        /// false), so two grids on one page do not share calendar styles. Their colours come from
        /// the system palette at the time the request runs.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            // Collects one style block. It holds an opening fragment formatted with ClientID, the
            // six class strings, and the closing fragment appended after them.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(a.ase(@"ᑶᑳᒥᓜᓝᓢᓕᓎᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓌᓜᓜᒋᒉᓒᓍᒦᒋᓤᒙᓦᓈᓜᓝᓢᓕᓎᓜᓑᓎᓎᓝᒋᒧ"), ClientID);

            // The scoped prefix that starts every class string below. The same helper, again with
            // false, builds the class attributes that Render and RenderContents write from
            // ClientID-formatted names.
            string _st = CssClassNameHelper.a(ClientID, false);

            // Every class string follows one pattern. It is the scoped prefix, then fixed rule
            // text, then system colours formatted in through ColorTranslator.ToHtml, then a fixed
            // closing string. A fixed string is then put in front of the whole result. This one
            // uses SystemColors.ControlText.
            string calendarRowClass = _st + a.ase(@"ᓈᓖᓘᓗᓝᓑᓍᓊᓢᒉᓤᒉᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤᓙᓊᓍᓍᓒᓗᓐᒣᒜᓙᓡᒉᒝᓙᓡᒉᒞᓙᓡᒉᒡᓙᓡᒤ")
                + string.Format(a.ase(@"ᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlText))
                + a.ase(@"ᓦ");
            calendarRowClass = a.ase(@"ᒗ") + calendarRowClass;

            // Same pattern as the class above, but with SystemColors.GrayText as its one colour.
            string calendarDayClass = _st + a.ase(@"ᓈᓘᓝᓑᓎᓛᓈᓖᓘᓗᓝᓑᓍᓊᓢᒉᓤᒉᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤᓙᓊᓍᓍᓒᓗᓐᒣᒜᓙᓡᒉᒝᓙᓡᒉᒞᓙᓡᒉᒡᓙᓡᒤ")
                + string.Format(a.ase(@"ᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText))
                + a.ase(@"ᓦ");
            calendarDayClass = a.ase(@"ᒗ") + calendarDayClass;

            // Three colours go into one format call, as format arguments 0, 1 and 2 in this order:
            // HighlightText, Highlight, HotTrack.
            string calendarSelectedDayClass = _st + a.ase(@"ᓈᓜᓎᓕᒉᓤᒉᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤᓙᓊᓍᓍᓒᓗᓐᒣᒜᓙᓡᒉᒝᓙᓡᒉᒞᓙᓡᒉᒡᓙᓡᒤᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗᒣᓌᓎᓗᓝᓎᓛᒤ")
                + string.Format(a.ase(@"ᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᓤᒚᓦᒤᓋᓘᓛᓍᓎᓛᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒛᓦᒤ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.HighlightText),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Highlight),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.HotTrack))
                + a.ase(@"ᓦ");
            calendarSelectedDayClass = a.ase(@"ᒗ") + calendarSelectedDayClass;

            // Same pattern with a single colour, SystemColors.HotTrack.
            string calendarFocusedDayClass = _st + a.ase(@"ᓈᓝᓘᓍᓊᓢᓈᓗᓘᓝᓜᓎᓕᒉᓤᒉᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤᓙᓊᓍᓍᓒᓗᓐᒣᒜᓙᓡᒉᒝᓙᓡᒉᒞᓙᓡᒉᒡᓙᓡᒤᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗᒣᓌᓎᓗᓝᓎᓛᒤ")
                + string.Format(a.ase(@"ᓋᓘᓛᓍᓎᓛᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.HotTrack))
                + a.ase(@"ᓦ");
            calendarFocusedDayClass = a.ase(@"ᒗ") + calendarFocusedDayClass;

            // Same pattern with a single colour, SystemColors.Window.
            string calendarWeekendDayClass = _st + a.ase(@"ᓈᓗᓘᓛᓖᓊᓕᓖᓘᓗᓝᓑᒉᓤᒉᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤᓌᓘᓕᓘᓛᒣᓋᓕᓊᓌᓔᒤ")
                + string.Format(a.ase(@"ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window))
                + a.ase(@"ᓦ");
            calendarWeekendDayClass = a.ase(@"ᒗ") + calendarWeekendDayClass;

            // This class takes two separate format calls, HighlightText first and Highlight
            // second, before the closing string is added.
            string calendarKeyDateStyle = _st + a.ase(@"ᓈᓜᓎᓕᓎᓌᓝᓎᓍᓖᓘᓗᓝᓑᒉᓤᒉᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤ")
                + string.Format(a.ase(@"ᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.HighlightText))
                + string.Format(a.ase(@"ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"),
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Highlight))
                + a.ase(@"ᓦ");
            calendarKeyDateStyle = a.ase(@"ᒗ") + calendarKeyDateStyle;

            // The six class strings become format arguments 0 to 5 in the order they were declared
            // above. Reordering the arguments would attach each rule to a different placeholder.
            sb.AppendFormat(a.ase(@"ᑶᑳᓤᒙᓦᑶᑳᓤᒚᓦᑶᑳᓤᒛᓦᑶᑳᓤᒜᓦᑶᑳᓤᒝᓦᑶᑳᓤᒞᓦ"),
                calendarRowClass,
                calendarDayClass,
                calendarSelectedDayClass,
                calendarFocusedDayClass,
                calendarWeekendDayClass,
                calendarKeyDateStyle);

            sb.Append(a.ase(@"ᒉᑶᑳᒥᒘᓜᓝᓢᓕᓎᒧᑶᑳ"));

            // In callback mode (S) the block is only stored here and Render writes it. Otherwise it is
            // registered under a key that includes ClientID, so each instance adds its own block
            // once, and the calendar and culture scripts are registered as well.
            if (Owner != null && Owner.S)
            {
                // A fresh builder is made on each call, so a repeated OnPreRender replaces the
                // stored block instead of appending a second copy.
                _scriptST = new StringBuilder();
                _scriptST.Append(sb.ToString());
            }
            else if (Owner != null)
            {
                Owner.Page.ClientScript.RegisterClientScriptBlock(
                GetType(),
                string.Format(a.ase(@"ᓤᒙᓦᓈᓜᓝᓢᓕᓎᓜᓑᓎᓎᓝ"), ClientID), sb.ToString());
                // RegisterCalendarScript is called only here, so it runs only when Owner.S is
                // false. On the Owner.S path, RegisterCultureScripts runs from RenderContents
                // instead.
                RegisterCalendarScript();
                RegisterCultureScripts();
            }
            // Set even when Owner is null, so Render's guard never calls OnPreRender a second time
            // in the same pass.
            _Rend = true;
        }

        /// <summary>
        /// Re-evaluated on every read. It asks JanusClient about the owner, not about this control.
        /// </summary>
        private bool IsMozilla
        {
            get { return JanusClient.SupportsMozilla(Owner); }
        }

        /// <summary>
        /// Registers one script-include block when either this control or its owner supports
        /// up-level scripts. The key is a fixed string paired with this type. ClientScriptManager
        /// keeps only the first block registered under a given type and key, so all pickers on a
        /// page share one include.
        /// </summary>
        private void RegisterCalendarScript()
        {
            // Stays empty when neither up-level check passes. The Length test below then skips
            // registration completely.
            string dummy = string.Empty;
            if (JanusClient.SupportsUpLevelScripts(this) || (Owner != null &&
                JanusClient.SupportsUpLevelScripts(Owner)))
            {
                // The include URL comes from Owner.GetUrl for a fixed resource name and is
                // formatted into the block as argument 0.
                dummy = string.Format(a.ase(@"ᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓜᓛᓌᒦᒋᓤᒙᓦᒋᒧᒥᒘᓜᓌᓛᓒᓙᓝᒧ"),
                        Owner.GetUrl(a.ase(@"ᓐᓛᓒᓍᒮᓁᓌᓊᓕᓎᓗᓍᓊᓛᒗᓓᓜ")));

            }
            if (dummy.Length > 0)
            {
                Owner.Page.ClientScript.RegisterClientScriptBlock(
                GetType(),
                a.ase(@"ᒰᓛᓒᓍᒮᓁᒬᓊᓕᓎᓗᓍᓊᓛᒭᓛᓘᓙᒭᓘᓠᓗ"),
                dummy);
            }
        }

        /// <summary>
        /// Publishes the current culture's date data in three pieces: full month names, abbreviated
        /// month names, and then first day of week with the AM and PM designators. Every variable
        /// name and key includes ClientID, so two pickers on one page get separate data. When
        /// Owner.S is true, the pieces are appended to Owner.ahr. Otherwise they go through
        /// Page.ClientScript, and only when Owner is non-null.
        /// </summary>
        internal void RegisterCultureScripts()
        {
            // CultureInfo.CurrentCulture is read on each call, so the output follows the request
            // thread's culture at the time this runs.
            DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            string months = string.Empty;

            // MonthNames has thirteen entries, and the Length test drops empty ones, such as the
            // thirteenth entry of a twelve-month calendar. Each kept name is wrapped in one fixed
            // string on both sides. The separator is added only once months already holds text, so
            // the list has no leading separator. For example, names A and B give wrap, A, wrap,
            // separator, wrap, B, wrap.
            foreach (string month in dtfi.MonthNames)
            {
                if (month.Length > 0)
                {
                    if (months.Length != 0)
                        months += a.ase(@"ᒕ");
                    months += a.ase(@"ᒐ") + month + a.ase(@"ᒐ");
                }
            }
            // In callback mode (S) the declarations are appended to the owner's xq buffer instead of going
            // through the page's script manager. Both paths produce one array per name list.
            if (Owner != null && Owner.S)
            {
                Owner.ahr.AppendFormat(
                    string.Format(a.ase(@"ᓤᒙᓦᓈᓖᓘᓗᓝᓑᓜᒉᒦᒉᓄᓤᒚᓦᓆᒤ"),
                    ClientID, months), new object[0]);
            }
            else if (Owner != null)
            {
                // RegisterArrayDeclaration emits an array whose name is formatted from ClientID,
                // using the joined months text as its element list.
                Page.ClientScript.RegisterArrayDeclaration(
                    string.Format(a.ase(@"ᓤᒙᓦᓈᓖᓘᓗᓝᓑᓜ"), ClientID), months);
            }
            // Reset before the abbreviated names, so the second list does not continue the first
            // one.
            months = string.Empty;

            // The same filtering and joining as for the full names, applied to
            // AbbreviatedMonthNames.
            foreach (string month in dtfi.AbbreviatedMonthNames)
            {
                if (month.Length > 0)
                {
                    if (months.Length != 0)
                        months += a.ase(@"ᒕ");
                    months += a.ase(@"ᒐ") + month + a.ase(@"ᒐ");

                }
            }
            if (Owner != null && Owner.S)
            {
                Owner.ahr.AppendFormat(
                    string.Format(a.ase(@"ᓤᒙᓦᓈᓜᓑᓘᓛᓝᓈᓖᓘᓗᓝᓑᓜᒉᒦᒉᓄᓤᒚᓦᓆᒤ"),
                        ClientID, months), new object[0]);
            }
            else if (Owner != null)
            {
                Page.ClientScript.RegisterArrayDeclaration(
                    string.Format(a.ase(@"ᓤᒙᓦᓈᓜᓑᓘᓛᓝᓈᓖᓘᓗᓝᓑᓜ"), ClientID), months);
            }
            // The third piece carries FirstDayOfWeek cast to int (Sunday 0, Monday 1, up to
            // Saturday 6), AMDesignator and PMDesignator. The two paths use different format
            // strings, but both pass the same four arguments in the same order.
            StringBuilder script;
            if (Owner != null && Owner.S)
            {
                script = new StringBuilder();
                script.AppendFormat(a.ase(@"ᑶᑳᓤᒙᓦᓈᓏᓒᓛᓜᓝᒭᓊᓢᒸᓏᓀᓎᓎᓔᒉᒦᒉᓤᒚᓦᒤᒉᑶᑳᓤᒙᓦᓈᓊᓖᒉᒦᒉᒐᓤᒛᓦᒐᒤᑶᑳᓤᒙᓦᓈᓙᓖᒉᒦᒉᒐᓤᒜᓦᒐᒤ"),
                                    ClientID,
                                                        (int)dtfi.FirstDayOfWeek,
                                                        dtfi.AMDesignator,
                                                        dtfi.PMDesignator);
                Owner.ahr.Append(script.ToString());
            }
            else
            {
                if (Owner != null)
                {
                    script = new StringBuilder();
                    script.AppendFormat(a.ase(@"ᑶᑳᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᑶᑳᓟᓊᓛᒉᓤᒙᓦᓈᓏᓒᓛᓜᓝᒭᓊᓢᒸᓏᓀᓎᓎᓔᒉᒦᒉᓤᒚᓦᒤᑶᑳᓟᓊᓛᒉᓤᒙᓦᓈᓊᓖᒉᒦᒉᒐᓤᒛᓦᒐᒤᑶᑳᓟᓊᓛᒉᓤᒙᓦᓈᓙᓖᒉᒦᒉᒐᓤᒜᓦᒐᒤᒉᑶᑳᒥᒘᓜᓌᓛᓒᓙᓝᒧ"),
                        ClientID,
                                                        (int)dtfi.FirstDayOfWeek,
                                                        dtfi.AMDesignator,
                                                        dtfi.PMDesignator);
                    // Keyed by ClientID alone under this type. A second registration with the same
                    // type and key is ignored, so this data is added once per picker per page.
                    Owner.Page.ClientScript.RegisterClientScriptBlock(
                        GetType(),
                        ClientID, script.ToString());

                }
            }
        }

        /// <summary>
        /// Writes, in order: the stored style block when Owner.S is true, the first div with the
        /// input-and-button strip, the second div with a seven-row table, and finally this
        /// control's own div through base.Render.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Covers the case where OnPreRender has not run before Render. Without this call there
            // would be no _scriptST on the Owner.S path, and no registrations on the other path.
            if (!_Rend)
            {
                OnPreRender(EventArgs.Empty);
            }
            writer.WriteLine();
            // In the owner's callback mode (S) the style block is not registered with the page. It is held
            // in _scriptST and written inline, ahead of the control's markup, so the styles arrive
            // together with the HTML.
            if (Owner != null && Owner.S && _scriptST != null)
            {
                writer.Write(_scriptST.ToString());
            }

            // HtmlTextWriter queues every AddAttribute and AddStyleAttribute call until the next
            // RenderBeginTag, which consumes all of them. Each group below must stay directly
            // before the tag it belongs to. This id belongs to the first div.
            writer.AddAttribute(HtmlTextWriterAttribute.Id,
                    string.Format(a.ase(@"ᓤᒙᓦᓈᓌᓘᓖᓖᓘᓗ"), ClientID));
            if (IsMozilla)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Name,
                    string.Format(a.ase(@"ᓤᒙᓦᓈᓌᓘᓖᓖᓘᓗ"), ClientID));
            }
            // These display, padding, position, z-order and visibility styles are all consumed by
            // the first div's RenderBeginTag below.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, a.ase(@"ᓗᓘᓗᓎ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, a.ase(@"ᓊᓋᓜᓘᓕᓞᓝᓎ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, a.ase(@"ᒚᒙᒙᒞ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, a.ase(@"ᓑᓒᓍᓍᓎᓗ"));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            {
                writer.AddStyleAttribute(a.ase(@"ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ"), a.ase(@"ᓏᓒᓡᓎᓍ"));
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, a.ase(@"ᓌᓘᓕᓕᓊᓙᓜᓎ"));
                // Cell padding and cell spacing are set only without visual styles. With visual
                // styles, these attributes are left off the table.
                if (!Owner.HasVisualStyleVersion)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, a.ase(@"ᒙ"));
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, a.ase(@"ᒙ"));
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    {
                        // Consumed by the input's Td at the next RenderBeginTag(Td), together with
                        // the class or inline styles chosen just below.
                        writer.AddAttribute(HtmlTextWriterAttribute.Nowrap, a.ase(@"ᓝᓛᓞᓎ"));
                        // TextBox
                        if (Owner.HasVisualStyleVersion)
                        {
                            if (!Owner.IsCustom)
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class,
                                    a.ase(@"ᓒᓗᓗᓎᓛᒬᓘᓖᓋᓘᒮᓍᓒᓝᓘᓛ"));
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, Owner.SchemeItems[GridEXSchemeItem.DropDownEditor]);
                            }
                        }
                        else
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒚᓙᓡᒉᒙᓙᓡᒉᒚᓙᓡ"));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, a.ase(@"ᓑᓒᓍᓍᓎᓗ"));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, a.ase(@"ᒚᒙᒙᒞ"));
                        }
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        {
                            // Only the non-combo picker makes the input read-only and gives it a
                            // cursor style. The combo drop-down variant leaves the input editable.
                            if (!ActAsComboDropDown)
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, a.ase(@"ᓝᓛᓞᓎ"));
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor,
                                    a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                            }
                            if (Owner.RightToLeft)
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Dir, a.ase(@"ᓛᓝᓕ"));
                            }
                            writer.AddStyleAttribute(a.ase(@"ᓋᓘᓛᓍᓎᓛ"), a.ase(@"ᒙᓙᓡᒉᓗᓘᓗᓎ"));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                            writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᓝᓎᓡᓝᓋᓘᓡ"));

                            // Id and name share one format, so the posted form field and the
                            // element looked up by id carry the same ClientID-based name.
                            writer.AddAttribute(HtmlTextWriterAttribute.Id,
                                string.Format(a.ase(@"ᓤᒙᓦᓈᓌᓘᓖᓖᓘᓗᓈᓝᓎᓡᓝᓋᓘᓡ"), ClientID));
                            writer.AddAttribute(HtmlTextWriterAttribute.Name,
                                string.Format(a.ase(@"ᓤᒙᓦᓈᓌᓘᓖᓖᓘᓗᓈᓝᓎᓡᓝᓋᓘᓡ"), ClientID));
                            // The Input tag is opened and closed at once, consuming the queued
                            // read-only, direction, style, type, id and name attributes.
                            writer.RenderBeginTag(HtmlTextWriterTag.Input);
                            writer.RenderEndTag();
                        }
                        writer.RenderEndTag();
                        // This padding, together with the width, align, id and class or inline
                        // styles queued below, all goes onto the button Td at the next
                        // RenderBeginTag(Td).
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                        // The button cell is 18px wide with inline styles and 13px under the visual-style
                        // scheme, where the scheme class supplies the border and background.
                        if (!Owner.HasVisualStyleVersion)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width,
                                Unit.Pixel(18).ToString());
                        }
                        else
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width,
                            Unit.Pixel(13).ToString());
                        }
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));

                        writer.AddAttribute(HtmlTextWriterAttribute.Id,
                                    string.Format(a.ase(@"ᓤᒙᓦᓈᓌᓘᓖᓖᓘᓗᓈᓋᓞᓝᓝᓘᓗ"), ClientID));

                        //Dropdown Button
                        if (Owner.HasVisualStyleVersion)
                        {
                            // The same choice as for the input cell: a fixed class, or
                            // Owner.SchemeItems for DropDownButton when IsCustom is true. Without
                            // visual styles, the cell instead gets inline padding, a cursor style,
                            // a SystemColors.Control background and one more style that carries
                            // SystemColors.ControlDark.
                            if (!Owner.IsCustom)
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class,
                                    a.ase(@"ᓖᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒫᓞᓝᓝᓘᓗ"));
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, Owner.SchemeItems[GridEXSchemeItem.DropDownButton]);
                            }
                        }
                        else
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor,
                                a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Control));
                            writer.AddStyleAttribute(a.ase(@"ᓋᓘᓛᓍᓎᓛ"),
                                string.Format(a.ase(@"ᓜᓘᓕᓒᓍᒉᒚᓙᓡᒉᓤᒙᓦ"),
                                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDark)));
                        }

                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        {
                            //button image
                            writer.AddAttribute(HtmlTextWriterAttribute.Border, a.ase(@"ᒙ"));
                            writer.AddAttribute(HtmlTextWriterAttribute.Align,
                                a.ase(@"ᓊᓋᓜᓖᓒᓍᓍᓕᓎ"));
                            writer.AddAttribute(a.ase(@"ᓞᓗᓜᓎᓕᓎᓌᓝᓊᓋᓕᓎ"), a.ase(@"ᓘᓗ"));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Margin,
                                a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                            // The button image comes from the scheme resource only when HasVisualStyleVersion is
                            // true and IsCustom is false. Otherwise it comes from Owner.t().
                            if (Owner.HasVisualStyleVersion && !Owner.IsCustom)
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Src, Owner.a().a(GridEX.DropDownButtonImageResource));
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Src, Owner.GetCalendarDropDownButtonImage());
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Img);
                            writer.RenderEndTag();
                        }
                        writer.RenderEndTag();
                    }
                    // Closes the row, the table and then the first div. HtmlTextWriter closes tags
                    // from a stack, so each RenderEndTag must pair with a RenderBeginTag above.
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.WriteLine();

            //Calendar
            GridEXFormatStyle calendarStyle = Owner.EditorsFormatStyle;
            // The second div's id is formatted from ClientID, and its width is fixed at 136px.
            writer.AddAttribute(HtmlTextWriterAttribute.Id,
                string.Format(a.ase(@"ᓤᒙᓦᓈᓜᓌᓛᓘᓕᓕᓊᓋᓕᓎᓖᓘᓗᓝᓑᓜ"), ClientID));
            writer.AddStyleAttribute(a.ase(@"ᓋᓘᓛᓍᓎᓛ"), a.ase(@"ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓋᓕᓊᓌᓔ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));

            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, a.ase(@"ᓊᓋᓜᓘᓕᓞᓝᓎ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, a.ase(@"ᓑᓒᓍᓍᓎᓗ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, a.ase(@"ᒚᒙᒙᒠ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, a.ase(@"ᓗᓘᓗᓎ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(136).ToString());
            // Mozilla-class browsers get one extra style on this div and two offset styles on the
            // table inside it.
            if (IsMozilla)
            {
                writer.AddStyleAttribute(a.ase(@"ᒖᓖᓘᓣᒖᓞᓜᓎᓛᒖᓏᓘᓌᓞᓜ"), a.ase(@"ᓗᓘᓛᓖᓊᓕ"));
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (IsMozilla)
            {
                writer.AddStyleAttribute(a.ase(@"ᓕᓎᓏᓝ"), a.ase(@"ᒙᓙᓡ"));
                writer.AddStyleAttribute(a.ase(@"ᓝᓘᓙ"), a.ase(@"ᒙᓙᓡ"));
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, a.ase(@"ᒙ"));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, a.ase(@"ᒙ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, a.ase(@"ᓛᓎᓕᓊᓝᓒᓟᓎ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            {
                // Merged once before the loop, so all seven rows read calendarStyle in the same
                // state.
                calendarStyle.MergeWith(Owner.ControlStyle);
                // Seven rows, each carrying a class built from a ClientID-formatted name. Each row
                // holds one empty cell, and that cell's alignment, padding and calendarStyle
                // attributes are queued just before it.
                for (int i = 0; i < 7; i++)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class,
                        CssClassNameHelper.a(string.Format(a.ase(@"ᓤᒙᓦᓈᓗᓘᓛᓖᓊᓕᓖᓘᓗᓝᓑ"), ClientID), false));
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    writer.AddStyleAttribute(a.ase(@"ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, a.ase(@"ᒚᓙᓡᒉᒙᓙᓡᒉᒚᓙᓡᒉᒙᓙᓡ"));
                    calendarStyle.c(writer);
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
            }
            writer.RenderEndTag();
            // The first RenderEndTag closes the table and the second closes the second div.
            // base.Render then opens this control's own div.
            writer.RenderEndTag();
            // base.Render writes the outer element with the attributes from AddAttributesToRender
            // and then calls RenderContents. The header, the day grid, the footer and, in callback
            // mode (S), the culture script registration all happen inside that call.
            base.Render(writer);
        }

        /// <summary>
        /// Returns true when the current thread's culture name equals one of six fixed names,
        /// ignoring case. string.Compare with true does the case-insensitive test and returns 0 on
        /// a match. Any other culture name returns false.
        /// </summary>
        private bool UsesShortestDayNames()
        {
            string c = Thread.CurrentThread.CurrentCulture.Name;
            if (string.Compare(c, a.ase(@"ᓣᓑᒖᒬᒱᒼ"), true) == 0 || string.Compare(c, a.ase(@"ᓣᓑᒖᒶᒸ"), true) == 0)
                return true;
            if (string.Compare(c, a.ase(@"ᓣᓑᒖᒬᒷ"), true) == 0 || string.Compare(c, a.ase(@"ᓣᓑᒖᒼᒰ"), true) == 0)
                return true;
            if (string.Compare(c, a.ase(@"ᓣᓑᒖᒽᓀ"), true) == 0)
                return true;
            if (string.Compare(c, a.ase(@"ᓑᓎᒖᒲᒵ"), true) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// dow is a DayOfWeek number where 0 is Sunday. The value 7 is folded onto 0, so 0 and 7
        /// both give Sunday's name.
        /// </summary>
        private string GetDayName(int dow)
        {
            bool b = UsesShortestDayNames();

            string dayname;
            int num = dow;
            if (num == 7)
                num = 0;
            // DateTimeFormatInfo.CurrentInfo is the current thread culture's data, which is the
            // same culture that UsesShortestDayNames tests.
            dayname = DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName((DayOfWeek)num);
            // Outside the cultures listed in UsesShortestDayNames, the heading is the first character of the
            // abbreviated name. For example, an abbreviated name "Mon" gives "M".
            if (!b)
                dayname = dayname.Substring(0, 1);
            else
                dayname = DateTimeFormatInfo.CurrentInfo.GetShortestDayName((DayOfWeek)num);
            return dayname;
        }

        /// <summary>
        /// Writes the inside of this control's outer div. The header table has image cells at both
        /// ends and an empty middle cell. Then come the day-name row, a six-by-seven grid of day
        /// cells and the optional footer. No day numbers or dates are written into any cell.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            //get ControlStyle Attributes
            GridEXFormatStyle c5 = new GridEXFormatStyle(Owner, Appearance.Flat);
            // c5 starts as a flat-appearance style for the owner and takes ControlStyle here. It
            // takes EditorsFormatStyle before the header, and that merged result is reused for the
            // header, the day table and the footer.
            c5.MergeWith(Owner.ControlStyle);

            // Without visual styles, the header div gets a background chosen in three steps.
            // EditorsFormatStyle.BackgroundImage is used when non-empty, otherwise its BackColor
            // when set, otherwise SystemColors.Control. Each footer button cell repeats the same
            // three-step choice.
            if (!Owner.HasVisualStyleVersion)
            {
                if (!string.IsNullOrEmpty(Owner.EditorsFormatStyle.BackgroundImage))
                {
                    writer.AddStyleAttribute(a.ase(@"ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"), string.Format(a.ase(@"ᓞᓛᓕᒑᓤᒙᓦᒒ"),
                        Owner.EditorsFormatStyle.BackgroundImage));
                }
                else
                {
                    System.Drawing.Color backColor = Owner.EditorsFormatStyle.BackColor;
                    if (!backColor.IsEmpty)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(Owner.EditorsFormatStyle.BackColor));
                    }
                    else
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Control));
                    }
                }
            }
            //Header
            c5.MergeWith(Owner.EditorsFormatStyle);
            // With visual styles, the inline cell appearance is replaced by a class that
            // Owner.a().a returns for CalendarHeader.
            if (!Owner.HasVisualStyleVersion)
            {
                c5.AddCellAppearanceToRender(writer);
            }
            else
            {
                c5.c(writer);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, Owner.a().a(Internal.GridEXSchemeElement.CalendarHeader));
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
            writer.AddAttribute(HtmlTextWriterAttribute.Border, a.ase(@"ᒙ"));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, a.ase(@"ᒙ"));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, a.ase(@"ᒙ"));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            if (!Owner.HasVisualStyleVersion)
            {
                c5.c(writer, false);
            }
            c5.c(writer);
            // The header row has three cells: a 17x17 cell with the PreviousImageUrl image, a
            // middle cell with no content, and a 17x17 cell with the NextImageUrl image.
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                {
                    // The first and last header cells get different Type values. The same pair
                    // recurs on the Today and None footer cells.
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᒚ"));
                    writer.AddStyleAttribute(a.ase(@"ᓌᓞᓛᓜᓘᓛ"), a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(17).ToString());
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Border, a.ase(@"ᒙ"));
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓊᓋᓜᓖᓒᓍᓍᓕᓎ"));
                        writer.AddAttribute(HtmlTextWriterAttribute.Src, PreviousImageUrl);
                        writer.RenderBeginTag(HtmlTextWriterTag.Img);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                    writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                    writer.AddStyleAttribute(a.ase(@"ᓌᓞᓛᓜᓘᓛ"), a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    {
                    }
                    writer.RenderEndTag();
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᒛ"));
                    writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓛᓒᓐᓑᓝ"));
                    writer.AddStyleAttribute(a.ase(@"ᓌᓞᓛᓜᓘᓛ"), a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(17).ToString());
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Border, a.ase(@"ᒙ"));
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓊᓋᓜᓖᓒᓍᓍᓕᓎ"));
                        writer.AddAttribute(HtmlTextWriterAttribute.Src, NextImageUrl);
                        writer.RenderBeginTag(HtmlTextWriterTag.Img);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            // The day table sits in a full-width div with a SystemColors.Window background.
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Border, a.ase(@"ᒙ"));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, a.ase(@"ᒙ"));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, a.ase(@"ᒙ"));
            writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
            c5.c(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            {
                //Days caption row
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                {
                    //Cell for Week number
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.RenderEndTag();

                    // Day headings start at the culture's FirstDayOfWeek and wrap around. With
                    // Monday (1), the first loop writes 1 to 6 and the second loop writes 0,
                    // giving Monday through Saturday and then Sunday. With Sunday (0), the second
                    // loop runs zero times.
                    DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                    // Only its Length is used. AbbreviatedDayNames always holds seven entries, so
                    // the two loops together write exactly seven headings.
                    string[] dayshead = dtfi.AbbreviatedDayNames;
                    int num = (int)dtfi.FirstDayOfWeek;
                    for (int i = num; i < dayshead.Length; i++)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓛᓒᓐᓑᓝ"));
                        writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒜᓙᓡᒉᒝᓙᓡᒉᒞᓙᓡᒉᒡᓙᓡ"));
                        writer.AddStyleAttribute(a.ase(@"ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"),
                            string.Format(a.ase(@"ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"),
                            System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText)));
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        // Calls GetDayName instead of reading dayshead[i], so the one-character or
                        // shortest-name rule applies to every heading.
                        writer.Write(GetDayName(i));
                        writer.RenderEndTag();
                    }
                    for (int i = 0; i < num; i++)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓛᓒᓐᓑᓝ"));
                        writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒜᓙᓡᒉᒝᓙᓡᒉᒞᓙᓡᒉᒡᓙᓡ"));
                        writer.AddStyleAttribute(a.ase(@"ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"),
                            string.Format(a.ase(@"ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"),
                            System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText)));
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.Write(GetDayName(i));
                        writer.RenderEndTag();
                    }
                    //Cell for the Week number
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();

                //Day Columns row
                for (int i = 0; i < 6; i++)
                {
                    // Six rows of seven cells give 42 day slots. That is enough for a 31-day month
                    // whose first day falls in the last column: 1 cell in the first row, plus 30
                    // cells within the next five rows (5 × 7 = 35).
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.RenderEndTag();
                    for (int j = 0; j < 7; j++)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓛᓒᓐᓑᓝ"));
                        // Every day cell gets the same class, built from a ClientID-formatted
                        // name. Each row also has a 17px cell at both ends to line up with the
                        // heading row.
                        writer.AddAttribute(HtmlTextWriterAttribute.Class,
                            CssClassNameHelper.a(string.Format(a.ase(@"ᓤᒙᓦᓈᓖᓘᓗᓝᓑᓍᓊᓢ"), ClientID), false));
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.RenderEndTag();
                    }
                    writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }
            writer.RenderEndTag();
            writer.RenderEndTag();


            //Footer
            if (Owner.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton].Length != 0
                || Owner.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton].Length != 0)
            {
                // The footer appears only when at least one of the CalendarNoneButton and
                // CalendarTodayButton texts is non-empty. An empty text means that button is left
                // out of the footer.
                writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                c5.c(writer);

                writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                writer.AddAttribute(HtmlTextWriterAttribute.Border, a.ase(@"ᒙ"));
                writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    {
                        writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.RenderEndTag();
                        // When both texts are present, the row holds the Today cell, a 17px spacer
                        // cell, then the None cell. Each button cell is 54x19 and gets its own
                        // background or a scheme class from Owner.a().a for CalendarButton.
                        if (Owner.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton].Length != 0
                            && Owner.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton].Length != 0)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᒚ"));
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, a.ase(@"ᒜ"));
                            if (!Owner.HasVisualStyleVersion)
                            {
                                writer.AddStyleAttribute(a.ase(@"ᓌᓞᓛᓜᓘᓛ"), a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                                if (!string.IsNullOrEmpty(Owner.EditorsFormatStyle.BackgroundImage))
                                {
                                    writer.AddStyleAttribute(a.ase(@"ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"),
                                               string.Format(a.ase(@"ᓞᓛᓕᒑᓤᒙᓦᒒ"), Owner.EditorsFormatStyle.BackgroundImage));
                                }
                                else
                                {
                                    System.Drawing.Color backColor = Owner.EditorsFormatStyle.BackColor;
                                    if (!backColor.IsEmpty)
                                    {
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(Owner.EditorsFormatStyle.BackColor));
                                    }
                                    else
                                    {
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                                            System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Control));
                                    }
                                }
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, Owner.a().a(Internal.GridEXSchemeElement.CalendarButton));
                                
                            }
                            // Without visual styles, the cell also gets c5's cell appearance. The
                            // span inside it gets one extra style and c5.c(writer, false).
                            if (!Owner.HasVisualStyleVersion)
                            {
                                c5.AddCellAppearanceToRender(writer);
                            }
                            
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(54).ToString());

                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(19).ToString());
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            if (!Owner.HasVisualStyleVersion)
                            {
                                writer.AddStyleAttribute(a.ase(@"ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                                c5.c(writer, false);
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Span);
                            writer.Write(Owner.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton]);
                            writer.RenderEndTag();
                            writer.RenderEndTag();

                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            writer.RenderEndTag();
                            writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᒛ"));
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, a.ase(@"ᒜ"));
                            if (!Owner.HasVisualStyleVersion)
                            {
                                writer.AddStyleAttribute(a.ase(@"ᓌᓞᓛᓜᓘᓛ"), a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                                if (!string.IsNullOrEmpty(Owner.EditorsFormatStyle.BackgroundImage))
                                {
                                    writer.AddStyleAttribute(a.ase(@"ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"),
                                        string.Format(a.ase(@"ᓞᓛᓕᒑᓤᒙᓦᒒ"), Owner.EditorsFormatStyle.BackgroundImage));
                                }
                                else
                                {
                                    System.Drawing.Color backColor = Owner.EditorsFormatStyle.BackColor;
                                    if (!backColor.IsEmpty)
                                    {
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(Owner.EditorsFormatStyle.BackColor));
                                    }
                                    else
                                    {
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                                            System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Control));
                                    }
                                }
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, Owner.a().a(Internal.GridEXSchemeElement.CalendarButton));
                            }
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(54).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(19).ToString());
                            if (!Owner.HasVisualStyleVersion)
                            {
                                c5.AddCellAppearanceToRender(writer);
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            if (!Owner.HasVisualStyleVersion)
                            {
                                writer.AddStyleAttribute(a.ase(@"ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                                c5.c(writer, false);
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Span);
                            writer.Write(Owner.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton]);
                            writer.RenderEndTag();
                            writer.RenderEndTag();
                        }
                        else
                        {
                            // When only one text is present, the row holds an empty lead cell,
                            // then one button cell, then an empty trailing cell. The button shows
                            // Today when that text is non-empty and None otherwise, and its Type
                            // value is the one that same button has in the two-button layout.
                            bool blnShowToday = Owner.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton].Length != 0;
                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, a.ase(@"ᒛ"));
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            writer.RenderEndTag();
                            if (blnShowToday)
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᒚ"));
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Type, a.ase(@"ᒛ"));
                            }
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, a.ase(@"ᒜ"));
                            if (!Owner.HasVisualStyleVersion)
                            {
                                writer.AddStyleAttribute(a.ase(@"ᓌᓞᓛᓜᓘᓛ"), a.ase(@"ᓍᓎᓏᓊᓞᓕᓝ"));
                                if (!string.IsNullOrEmpty(Owner.EditorsFormatStyle.BackgroundImage))
                                {
                                    writer.AddStyleAttribute(a.ase(@"ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"),
                                        string.Format(a.ase(@"ᓞᓛᓕᒑᓤᒙᓦᒒ"), Owner.EditorsFormatStyle.BackgroundImage));
                                }
                                else if (!Owner.EditorsFormatStyle.BackColor.IsEmpty)
                                {
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(Owner.EditorsFormatStyle.BackColor));
                                }
                                else
                                {
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Control));
                                }
                            }
                            else
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, Owner.a().a(Internal.GridEXSchemeElement.CalendarButton));
                            }
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(54).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(19).ToString());
                            if (!Owner.HasVisualStyleVersion)
                            {
                                c5.AddCellAppearanceToRender(writer);
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            if (!Owner.HasVisualStyleVersion)
                            {
                                writer.AddStyleAttribute(a.ase(@"ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ"), a.ase(@"ᓌᓎᓗᓝᓎᓛ"));
                                c5.c(writer, false);
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Span);
                            if (blnShowToday)
                            {
                                writer.Write(Owner.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton]);
                            }
                            else
                            {
                                writer.Write(Owner.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton]);
                            }
                            writer.RenderEndTag();
                            writer.RenderEndTag();

                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, a.ase(@"ᒛ"));
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            writer.RenderEndTag();
                        }
                        // A trailing 17px cell, present in both layouts, mirrors the leading one.
                        writer.AddStyleAttribute(a.ase(@"ᓙᓊᓍᓍᓒᓗᓐ"), a.ase(@"ᒙᓙᓡᒉᒙᓙᓡ"));
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(17).ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            // In callback mode (S) culture data is registered after the calendar markup, in the same
            // pass. Otherwise it is registered from OnPreRender, so the page can still emit it.
            if (Owner != null && Owner.S)
                RegisterCultureScripts();
        }
    }
}
