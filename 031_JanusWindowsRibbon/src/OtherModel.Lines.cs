/*
 * Lines written against another model. The collapsed group's popup (JNSDC): the group handing
 * its tab content's label item over before the key tips are listed (GetKeyTips), and the group
 * closing its menu on a press in the popup (OnMouseDown); the built popup lays the group out
 * itself (ComputeMenuBounds) and its menus close through JNSO. The quick access toolbar (JNSBI):
 * an item's click time cleared when it stops being hot; built items keep no click time. The file
 * is left out of the build.
 */

// GetKeyTips, inside if (_group != null && _tabContent != null):
                _group.AddTabContent(_tabContent.LabelItem);

// OnMouseDown, first:
            if (_group != null)
                _group.CloseMenu(false);

// JNSBI.SetItemUnderMouse, first inside if (this.hotItem != null):
                    this.hotItem.CleanClickTime();
