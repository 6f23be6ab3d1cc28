/*
 * Lines written against another model. The collapsed group's popup (GroupPopupWindow): the group handing
 * its tab content's label item over before the key tips are listed (GetKeyTips), and the group
 * closing its menu on a press in the popup (OnMouseDown); the built popup lays the group out
 * itself (ComputeMenuBounds) and its menus close through PopupMenuWindow. The quick access toolbar (QuickAccessToolbar):
 * an item's click time cleared when it stops being hot; built items keep no click time. The
 * backstage tab item (BackstageTabItem): a flag q set to whether it has a command, which built items lack.
 * RibbonUtilities.CalculateBaseLineRectangle: a primary-row setting of the text renderer, which the built
 * renderer (RibbonTextRenderer) lacks. ItemSubGroup.PerformNextResize: a button group resize step; ResizeToNextSize
 * offers none for button groups, so the step is never taken. The in-ribbon gallery (GalleryLayoutItem, 030's
 * GalleryLayoutItem.cs): a b() call on the item that stops being hot, which built items lack.
 * 030's popup menu window (PopupMenuWindow.cs): in design mode the gallery command placed after its items
 * as a menu item (a command is no layout item here), and a gallery item's size read and a flag
 * ajp set before it is sized, which the built gallery item (MenuGalleryItem) lacks.
 * The file is left out of the build.
 */

// GetKeyTips, inside if (_group != null && _tabContent != null):
                _group.AddTabContent(_tabContent.LabelItem);

// OnMouseDown, first:
            if (_group != null)
                _group.CloseMenu(false);

// QuickAccessToolbar.SetItemUnderMouse, first inside if (this.hotItem != null):
                    this.hotItem.CleanClickTime();

// BackstageTabItem.CalculateFullItemWidth, after the font is chosen:
            base.q = (base.Command != null);

// RibbonUtilities.CalculateBaseLineRectangle, after int f1 = (int)(font.SizeInPoints / 2);
			if (ribbonLayoutAlgorithm.IsPrimaryRow)
				f1 = (int)font.SizeInPoints - (int)font.SizeInPoints / 4;

// ItemSubGroup.PerformNextResize, first case of the switch:
				case CommandType.ButtonGroup:
					{
						ButtonGroupItem buttonGroup = items[0] as ButtonGroupItem;

						if (buttonGroup != null)
						{
							buttonGroup.Resize(true);
						}

						break;
					}

// GalleryLayoutItem.HotItem setter, first inside if (this.hotItem != null):
                        this.hotItem.b();

// PopupMenuWindow.RelocateGalleryItems, after the loop over the gallery's commands:
            if (designInMenu)
            {
                RelocateItem((JNSI)gallery.a(), index, flat, ref wiContainer);
            }

// PopupMenuWindow.RecalculateGalleryDimensions, first in the loop over the gallery items:
                gallWin.b();
                gallWin.ajp = true;
