/*
 * Group element (RibbonGroupItem) text written against another layout model: the group's container controls
 * attached to their column's bounds and the dialog button laid out as one of the group's command
 * items (CalculateFullItemWidth), and a resize test for a docked ribbon that nothing calls. The
 * built group element places the dialog button in its caption (ComputeLayout) and collapses
 * through SetVertical; the file is left out of the build.
 */

// In CalculateFullItemWidth, in the loop over the groupLayout columns:
                    if (item.CommandType == CommandType.ContainerControl)
                    {
                        item.AttachContainerGroup(itemGroup.Bounds);
                    }

// In CalculateFullItemWidth, after the columns:
            if (HasDialogBox && Parent.ShowDialogBox)
            {
                LayoutItem item = new JNSAV(Ribbon, this);
                item.CalculateFullItemWidth(g, textRenderer, font);

                int heightMargin = GetAdjustedHeight(item, width);
                if (totalHeight + heightMargin > width)
                {
                    row = 0;
                    totalWidth += subWidth + itemWidth;
                    totalHeight = heightMargin + itemWidth;

                    subWidth = item.optimalWidth;
                }
                else
                {
                    if (item.optimalWidth > subWidth)
                    {
                        subWidth = item.optimalWidth;
                        totalHeight += heightMargin + itemWidth;
                    }
                    else
                        totalHeight += heightMargin + itemWidth;
                }

                CommandType commandType = item.CommandType;
                if (lastGroup == null || commandType != lastGroup.CommandType)
                {
                    // schimbam groupul
                    row = 0;

                    lastGroup = new ItemSubGroup(Ribbon, commandType);
                    groupLayout.Add(lastGroup);
                }

                item.rowIndex = row;
                item.groupIndex = groupLayout.Count - 1;
                lastGroup.commands.Add(item);
                Layouts.Add(item);

                row++;

                if (row >= Parent.MaxItemRows)
                    row = 0;
            }

        public bool HasResizableItem(bool ignoreSizingState)
        {
            if (Ribbon != null && Ribbon.IsDocked)
                return false;

            if (Group == null)
                return false;

            if (fullHeight > width && fullHeight > height)
                return true;

            if (Group.AllowAutoSizeItems && !vertical)
            {
                foreach (ItemSubGroup group in groupLayout)
                {
                    if (group.HasResizableItem(ignoreSizingState))
                        return true;
                }
            }
            return false;
        }
