/*
 * Default built-in texts for another version's RibbonBuiltInText (a quick access toolbar tooltip,
 * help, collapse and expand, the quick access popup, a custom control entry, a submenu item); the
 * built ribbon's RibbonBuiltInText has the caption buttons, the quick access toolbar's entries and
 * its position, minimizing the ribbon and more commands. The file is left out of the build.
 */
using System;

namespace Janus.Windows.Ribbon
{
    public partial class BuiltInTextList
    {
        private void InitializeFields()
        {
            int enumSize = Enum.GetNames(typeof(RibbonBuiltInText)).Length;

            defaultTexts = new string[enumSize];

            defaultTexts[(int)RibbonBuiltInText.CustomizeQA] = "Customize Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.QuickAccessToolbarTooltip] = "Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.Help] = "Help";
            defaultTexts[(int)RibbonBuiltInText.Collapse] = "Collapse the Ribbon";
            defaultTexts[(int)RibbonBuiltInText.Expand] = "Expand the Ribbon";
            defaultTexts[(int)RibbonBuiltInText.ShowQuickAccessPopup] = "Show above Ribbon only quick access toolbar";
            defaultTexts[(int)RibbonBuiltInText.ShowRibbon] = "Show full Ribbon";
            defaultTexts[(int)RibbonBuiltInText.AddToQA] = "Add to Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.RemoveFromQA] = "Remove from Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.AddCustomControl] = "Add Custom Control...";
            defaultTexts[(int)RibbonBuiltInText.SubMenuItem] = "";
        }
    }
}
