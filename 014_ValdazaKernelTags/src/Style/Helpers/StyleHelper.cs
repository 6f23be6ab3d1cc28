/*
 * Turns a style resource into a preview page, then renders any page to an HTML string.
 * BuildStylePreviewPage groups the style's child elements by class name, with the '#' or '.'
 * prefix and any pseudo-class removed. A group counts as a table style when one of its attributes
 * is a key in the static colour-attribute map. For each group it adds a heading and a sample list:
 * plain groups first, then table groups after a line break. BuiltHtmlPage builds a fresh session
 * for the given site, theme and connector, renders the page into it and keeps that session for the
 * Session property. The per-instance _tabClassStyle cache keeps every class found to be a table
 * style for the helper's lifetime.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Collections;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;

using Valdaza.Kernel.Tags.List;
using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Render;
using Valdaza.Kernel.Tags.Style;

using Valdaza.Kernel.Tags.Style.Helpers;
using Valdaza.Kernel.Tags;

/////////////////////////////////////////////////////////////////////////////////////////
//
// namespace Valdaza.Kernel.Tags.Style.Helpers
//
/////////////////////////////////////////////////////////////////////////////////////////
namespace Valdaza.Kernel.Tags.Style.Helpers
{
  /// <summary>
  /// Builds a preview page for a style resource and renders it to HTML.
  /// </summary>
  public class StyleHelper
  {
    /// <summary>
    /// Constructor.
    /// Build an instance of <c>StyleHelper</c>.
    /// </summary>
    public StyleHelper(IUbiLocalProvider localProvider)
    {
      // The colour-attribute map is static, so only the first instance fills it and later
      // instances reuse it. Only the presence of a key is ever tested, so the string values
      // assigned here are not read in this class.
      if (StyleHelper._tabStyle == null)
      {
        StyleHelper._tabStyle = new UbiHashtable();
        StyleHelper._tabStyle[GenericStrings.ATTR_CAPTION_BGCOLOR]         = "captionbgcolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_CAPTION_COLOR]           = "captioncolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_FOOTER_BGCOLOR]          = "footerbgcolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_FOOTER_COLOR]            = "footercolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_ALTERNATEROW_BGCOLOR]    = "alternaterowbgcolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_ALTERNATEROW_COLOR]      = "alternaterowcolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_STANDARDROW_BGCOLOR]     = "standardrowbgcolor";
        StyleHelper._tabStyle[GenericStrings.ATTR_STANDARDROW_COLOR]       = "standardrowcolor";
      }

      // Each helper starts with an empty class cache. The local provider may be null, in which
      // case headings are used untranslated.
      _tabClassStyle    = new UbiHashtable();
      _localProvider    = localProvider;
    }

    #region StyleElementInfo

    /// <summary>
    /// One entry per base class name. It holds the first style element met for that name, that
    /// element's original name, whether the group is a table style, and whether ':link' or
    /// ':visited' variants were seen.
    /// </summary>
    private class StyleElementInfo
    {
      public ValdazaStyleElement  element;
      public string           className;
      public string           subClassName;
      public bool             isTable;
      public bool             hasLink;
      public bool             hasVisited;
    }

    #endregion

    /// <summary>
    /// Builds the page in two passes over the grouped elements, pads it with line breaks, and
    /// compiles it only when a compile context is given.
    /// </summary>
    public valdaza_page BuildStylePreviewPage(ValdazaStyle style, ProgCompileContext progCompileContext)
    {
      UbiHashtable              styleElementInfo  = new UbiHashtable();
      valdaza_page                  page              = new valdaza_page(null);

      page.ThemeName  = style.ThemeName;
      page.ThemeColor = style.ThemeColor;
      page.CssStyle   = "background-color:#e0e0e0;";
      page.Title      = "stylePreview";
      page.StyleResource = style.GetNameOrId(ProgEvalContext.Ctx);
      page.Name       = "stylePreview";

      foreach(ValdazaStyleElement child in style.Children)
      {
        // The original name is kept because it, and not the stripped name, keys the localized
        // heading and becomes the heading label's Name.
        string className      = child.GetNameOrId(ProgEvalContext.Ctx);
        string orgClassName   = className;

        // The length test guards the index on an empty name. Example: "#menu:link" becomes
        // "menu:link", then subClassName "menu", and hasLink is set below.
        if ((className.Length > 0) && ((className[0] == '#') || (className[0] == '.')))
          className = className.Substring(1);

        string subClassName   = className;
        int idx               = className.IndexOf(":");

        if (idx >= 0)
          subClassName        = subClassName.Substring(0, idx);

        // Elements sharing a base name, such as ".menu", ".menu:link" and ".menu:visited",
        // collapse into one entry. Only the first of them sets isTable and className.
        StyleElementInfo elementInfo  = (StyleElementInfo)styleElementInfo[subClassName];

        if (elementInfo == null)
        {
          elementInfo               = new StyleElementInfo();
          elementInfo.element       = child;
          // The table test runs only for the element that creates the group, so attributes that
          // appear only on later pseudo-class elements of the same group do not affect it.
          elementInfo.isTable       = this._testTableStyle(subClassName, child);
          elementInfo.className     = orgClassName;
          elementInfo.subClassName  = subClassName;

          styleElementInfo[subClassName]  = elementInfo;
        }

        if (className.IndexOf(":link") >= 0)
          elementInfo.hasLink = true;

        if (className.IndexOf(":visited") >= 0)
          elementInfo.hasVisited = true;
      }

      // traitement des styles ne concernant pas des tables

      this._buildStylePreviewSubPage(page, styleElementInfo, false);

      // on passe au style de tables

      valdaza_br br = new valdaza_br(null); page.AddChildElement(br);

      // Within each pass, groups appear in whatever order the hashtable enumerates its values.
      this._buildStylePreviewSubPage(page, styleElementInfo, true);

      // on essaye de boucher le reste de la page

      for(int i = 0; i < 100; i++)
        page.AddChildElement(new valdaza_br(null));

      // compilation

      if (progCompileContext != null)
      {
        // With a null context the page is returned uncompiled.
        page.Compile(progCompileContext, true);
      }

      return page;
    }

    /// <summary>
    /// Adds a heading and a sample for each group whose isTable matches isTablePart. A group whose
    /// heading comes back empty gets neither.
    /// </summary>
    private void _buildStylePreviewSubPage(valdaza_page page, UbiHashtable styleElementInfo, bool isTablePart)
    {
      foreach(StyleElementInfo elementInfo in styleElementInfo.Values)
      {
        if (elementInfo.isTable == isTablePart)
        {
          if (this._builtHeading(page, elementInfo.subClassName, elementInfo.className))
          {
            ValdazaElement element  = null;

            if (isTablePart == false)
              element           = StyleHelper._builtAlternateLabelPreview(elementInfo);
            else
              element           = StyleHelper._builtAlternateListPreview(elementInfo);

            page.AddChildElement(element);
          }
        }
      }
    }

    /// <summary>
    /// Returns true at the first attribute that passes the per-attribute test; the loop condition
    /// stops the scan there.
    /// </summary>
    private bool _testTableStyle(string subClassName, ValdazaStyleElement styleElement)
    {
      bool result = false;

      for(int i = 0; (result == false) && (i < styleElement.NbAttributes); i++)
      {
        string  attName = styleElement.GetAttributeName(i);
        object  attVal  = styleElement.GetAttributeValue(i);

        if (this._testTableStyle(subClassName, attName, attVal))
          result = true;
      }

      return result;
    }

    private bool _testTableStyle(string className, string attName, object attVal)
    {
      // Once a class is cached as a table style, every later test for it returns true, whatever
      // the attribute.
      if (this._tabClassStyle[className] != null)
        return true;

      // An attribute counts only when its name is a key of the static map and its value is not
      // null. A hit is cached for the class name.
      if ((StyleHelper._tabStyle[attName] != null) && (attVal != null))
      {
        this._tabClassStyle[className] = true;

        return true;
      }

      return false;
    }

    private bool _builtHeading(valdaza_page page, string className, string orgName)
    {
      // The resource key joins a fixed prefix and the original name, e.g.
      // "ValdazaStyle#menu:link". Without a provider this raw key is used, so it is never empty.
      string  heading = "ValdazaStyle" + orgName;

      // les textes de style sont optionnels: il est possible que le suffixe soit non traduisible

      if (this._localProvider != null)
        heading = this._localProvider.GetLocalizedString(heading, true);

      // A null or empty localized string drops the whole group from the preview.
      if (string.IsNullOrEmpty(heading))
        return false;

      page.AddChildElement(new valdaza_br(null));
      page.AddChildElement(new valdaza_br(null));
      page.AddChildElement(new valdaza_br(null));

      valdaza_label   label = new valdaza_label(null);

      // Example: a translated heading "Menu" for class "menu" gives the prompt "Menu (menu)".
      label.Prompt    = heading + " (" + className + ")";
      label.Name      = orgName;
      label.CssStyle  = "width:100%;height:22;border: 1px outset; font: bold 14px; background-color:#ECE9D8;color: #AC9C54;padding-left: 10;font-family: Times New Roman";

      page.AddChildElement(label);

      page.AddChildElement(new valdaza_br(null));
      page.AddChildElement(new valdaza_br(null));

      return true;
    }

    /// <summary>
    /// Three-row list for plain styles: standard, link and visited. The link and visited rows are
    /// always added, but they get a cell only when the group had that pseudo-class.
    /// </summary>
    private static valdaza_list _builtAlternateLabelPreview(StyleElementInfo elementInfo)
    {
      valdaza_list    uiList    = new valdaza_list(null);

      uiList.CssStyle       = "position:relative;left:100;";
      uiList.CellPadding    = "10";

      // L'instance de ValdazaList - la liste des items:

      ValdazaList     valdazaList   = new ValdazaList(null);

      uiList.SetResource(valdazaList);

      // standard

      ValdazaItem     valdazaRow    = new ValdazaItem(valdazaList);

      valdazaList.AddChildElement(valdazaRow);

      ValdazaElement  valdazaEval   = null;

      // With only a class, _addCell returns an eval inside the cell, so the sample label is placed
      // between two bullet images within that eval.
      valdazaEval = _addCell(valdazaRow, elementInfo.subClassName);
      _addPuce(valdazaEval, "pucestyledroite");
      _addLabel(valdazaEval, StyleHelperStringsBase.PREVIEW_SAMPLE_TEXT, null);
      _addPuce(valdazaEval, "pucestylegauche");

      // link

      valdazaRow = new ValdazaItem(valdazaList);

      valdazaList.AddChildElement(valdazaRow);

      if (elementInfo.hasLink)
      {
        valdazaEval = _addCell(valdazaRow, elementInfo.subClassName);
        _addPuce(valdazaEval, "pucestyledroite");
        // A random number gives this link a target different from the fixed "javascript:void(0);"
        // used in the visited sample.
        _addLabel(valdazaEval, StyleHelperStringsBase.PREVIEW_SAMPLE_TEXT, "javascript:void(" + _rand.Next() + ");");
        _addPuce(valdazaEval, "pucestylegauche");
      }

      // visited

      valdazaRow = new ValdazaItem(valdazaList);

      valdazaList.AddChildElement(valdazaRow);

      if (elementInfo.hasVisited)
      {
        valdazaEval = _addCell(valdazaRow, elementInfo.subClassName);
        _addPuce(valdazaEval, "pucestyledroite");
        _addLabel(valdazaEval, StyleHelperStringsBase.PREVIEW_SAMPLE_TEXT,"javascript:void(0);");
        _addPuce(valdazaEval, "pucestylegauche");
      }

      return uiList;
    }

    /// <summary>
    /// Table preview with four rows (header, standard, alternate, footer), each holding a plain, a
    /// link and a visited cell. The list, its resource and every row carry the base class, and
    /// ForceHeader is "true".
    /// </summary>
    private static valdaza_list _builtAlternateListPreview(StyleElementInfo elementInfo)
    {
      valdaza_list    uiList    = new valdaza_list(null);

      uiList.Class          = elementInfo.subClassName;
      uiList.ForceHeader    = "true";
      uiList.CssStyle       = "position:relative;left:50;";

      // L'instance de ValdazaList - la liste des items:

      ValdazaList     valdazaList   = new ValdazaList(null);

      valdazaList.Class         = elementInfo.subClassName;
      uiList.SetResource(valdazaList);

      // header

      ValdazaItem     valdazaRow    = null;

      // Rows here are created with a null parent and only then added to the list, unlike the label
      // preview, which passes the list to the ItemConstructor.
      valdazaRow = new ValdazaItem(null);
      valdazaRow.Class            = elementInfo.subClassName;
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_HEADING, null);
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_HEADING + ":" + StyleHelperStringsBase.PREVIEW_LINK, "javascript:void(" + _rand.Next() + ");");
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_HEADING + ":" + StyleHelperStringsBase.PREVIEW_VISITED, "javascript:void(0);");

      valdazaList.AddChildElement(valdazaRow);

      // standard

      valdazaRow = new ValdazaItem(null);
      valdazaRow.Class            = elementInfo.subClassName;
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_STANDARD, null);
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_STANDARD + ":" + StyleHelperStringsBase.PREVIEW_LINK, "javascript:void(" + _rand.Next() + ");");
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_STANDARD + ":" + StyleHelperStringsBase.PREVIEW_VISITED, "javascript:void(0);");

      valdazaList.AddChildElement(valdazaRow);

      // alternate

      valdazaRow = new ValdazaItem(null);
      valdazaRow.Class            = elementInfo.subClassName;
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_ALTERNATE, null);
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_ALTERNATE + ":" + StyleHelperStringsBase.PREVIEW_LINK, "javascript:void(" + _rand.Next() + ");");
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_ALTERNATE + ":" + StyleHelperStringsBase.PREVIEW_VISITED, "javascript:void(0);");

      valdazaList.AddChildElement(valdazaRow);

      // footer

      valdazaRow = new ValdazaItem(null);
      valdazaRow.Class            = elementInfo.subClassName;
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_FOOTER, null);
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_FOOTER + ":" + StyleHelperStringsBase.PREVIEW_LINK, "javascript:void(" + _rand.Next() + ");");
      _addCell(valdazaRow, null, StyleHelperStringsBase.PREVIEW_CELL_FOOTER + ":" + StyleHelperStringsBase.PREVIEW_VISITED, "javascript:void(0);");

      valdazaList.AddChildElement(valdazaRow);

      return uiList;
    }

    private static void _addPuce(ValdazaElement parent, string imageName)
    {
      // The image is attached to the parent before its properties are set. MissMode is set to
      // "none".
      valdaza_image   uiImage   = new valdaza_image(parent);

      parent.AddChildElement(uiImage);

      uiImage.Image     = imageName;
      uiImage.MissMode  = "none";
    }

    private static ValdazaElement _addCell(ValdazaItem row, string cssClass)
    {
      return _addCell(row, cssClass, null, null);
    }

    /// <summary>
    /// When a prompt or destination is given, the cell itself is returned as a text cell. Otherwise
    /// the cell gets a valdaza_eval resource, and that eval is returned so callers can add children
    /// to it.
    /// </summary>
    private static ValdazaElement _addCell(ValdazaItem row, string cssClass, string prompt, string destination)
    {
      ValdazaCell        cell   = new ValdazaCell(row);

      row.AddChildElement(cell);

      if (cssClass != null)
        cell.Class      = cssClass;

      if ((prompt != null) || (destination != null))
      {
        cell.Prompt       = prompt;
        cell.Destination  = destination;

        return cell;
      }

      valdaza_eval    eval    = new valdaza_eval(cell);

      eval.Parent       = cell;
      cell.SetResource(eval);

      return eval;
    }

    private static void _addLabel(ValdazaElement parent, string prompt, string destination)
    {
      // Each label gets an id such as "X12345", which the hover scripts below use to reach the
      // element.
      string      id    = "X" + _rand.Next();
      valdaza_label   label = new valdaza_label(parent);

      parent.AddChildElement(label);

      label.Prompt          = prompt;
      label.Id              = id;
      label.Class           = "dummy";

      if (destination != null)
        label.Destination   = destination;

      // The inline hover script sets a grey background, and mouse-out clears it back to the
      // stylesheet value.
      label.OnMouseOver     = id + ".style.backgroundColor = '#c0c0c0'";
      label.OnMouseOut      = id + ".style.backgroundColor = ''";
    }

    /// <summary>
    /// Replaces _session on every call. The user agent string is fixed and the device is forced to
    /// "html", whatever the caller's browser.
    /// </summary>
    public string BuiltHtmlPage(valdaza_page page, ValdazaConnector cnx, ValdazaSite site, string themeName, string themeColor, bool assignCurrentRes)
    {
      string ua = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.0)";

      _session = new ValdazaSession(site);

      // faire l'init session et l'init request processing ensuite pour éviter la purge saugrenue des pages
      _session.InitSession(site);
      DeviceCaps  caps  = _session.DeviceCapabilities;
      caps.LoadCapabilities(ua);
      caps.Device       = "html";
      _session.ThemeName          = themeName; 
      _session.ThemeColor         = themeColor; 
      _session.Key                = "DesignTimeThemePreviewSession"; 
      _session.AjaxSupport        = false;

      // Request processing starts only after theme, key and Ajax settings are on the session.
      _session.InitRequestProcessing(cnx);
      // When assignCurrentRes is true, the page's name becomes the session's current page name.
      if (assignCurrentRes)
        _session.CurrentPageName    = page.Name;

      _session.RenderPage(page);

      // The result is the text of the canvas left by this render.
      return _session.LastRenderingContext.Canvas.ToString();
    }

    /// <summary>
    /// Null until BuiltHtmlPage has run; afterwards it holds the session from the latest call.
    /// </summary>
    public ValdazaSession Session
    {
      get
      {
        return this._session;
      }
    }

    #region Attributes

    private IUbiLocalProvider   _localProvider;
    private static UbiHashtable _tabStyle = null;
    private UbiHashtable        _tabClassStyle;
    /// <summary>
    /// One static generator is shared by all instances for link targets and label ids.
    /// </summary>
    private static Random       _rand = new Random();
    private ValdazaSession          _session = null;

    #endregion

  }// class StyleHelper
}// namespace Valdaza.Kernel.Tags.Style.Helpers
