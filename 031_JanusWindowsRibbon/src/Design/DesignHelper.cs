/*
 * Gathers static design-time helpers that let designer code read and drive Ribbon,
 * RibbonStatusBar, RibbonContextMenu and command objects. Most helpers forward one call or
 * property. Many are guarded by a null or type check, so a missing child menu, parent or container
 * turns the call into a no-op or a false or default result. The Designer_* methods reach a
 * designer object of unknown type through reflection by method name and swallow any failure.
 * CheckJanusControlsAreStronglyNamed probes once for a strong-named assembly, caches the outcome
 * in a static field, and throws on every call whenever that probe failed.
 */
using System.Drawing.Design;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon.Design
{
    /// <summary>
    /// Defines a set of methods for design.
    /// </summary>
    public partial class DesignHelper
    {
        /// <summary>
        /// Validates the Ribbon licence when a component is sited in a designer, in the designer's
        /// licence context (a trial licence applies as it does at run time).
        /// </summary>
        internal static void Init()
        {
            // LicenseManager.Validate throws a LicenseException when no valid licence is granted,
            // so a failed check stops the caller here.
            LicenseManager.Validate(typeof(Ribbon));
        }

        /// <summary>
        /// The about box form is disposed as soon as ShowAboutBox returns.
        /// </summary>
        public static void ShowAboutBox(Ribbon ribbon)
        {
            using (AboutBoxOfficeForm aboutBox = new AboutBoxOfficeForm())
            {
                aboutBox.ShowAboutBox(ribbon);
            }
        }

        public static void ShowAboutBox(RibbonStatusBar statusBar)
        {
            using (AboutBoxOfficeForm aboutBox = new AboutBoxOfficeForm())
            {
                aboutBox.ShowAboutBox(statusBar);
            }
        }

        /// <summary>
        /// The dialog result is read inside the using block, before the designer form is disposed.
        /// </summary>
        public static DialogResult ShowRibbonDesigner(Ribbon ribbon)
        {
            using (RibbonDesigner ribbonDesigner = new RibbonDesigner())
            {
                ribbonDesigner.a(ribbon);
                return ribbonDesigner.DialogResult;
            }
        }

        public static DialogResult ShowRibbonDesigner(RibbonStatusBar statusBar)
        {
            using (RibbonDesigner ribbonDesigner = new RibbonDesigner())
            {
                ribbonDesigner.a(statusBar);
                return ribbonDesigner.DialogResult;
            }
        }

        /// <summary>
        /// Precondition: the tab's ParentCommandContainer must be non-null and implement
        /// ITabContainer; otherwise the cast or call throws.
        /// </summary>
        public static void RemoveFromOwner(RibbonTab tab)
        {
            ((ITabContainer)tab.ParentCommandContainer).RemoveCore(tab);
        }        
        /// <summary>
        /// A command with no parent is left as it is.
        /// </summary>
        public static void RemoveFromOwner(CommandBase command)
        {
            if (command.ParentCommand != null)
            {
                command.ParentCommand.RemoveCore(command);
            }
        }

        /// <summary>
        /// Yields null when the command has no parent or its parent is not a Component.
        /// </summary>
        public static System.ComponentModel.Component GetOwner(CommandBase command)
        {
            return command.ParentCommand as System.ComponentModel.Component;
        }

        /// <summary>
        /// The designer is held as a plain object on the status bar.
        /// </summary>
        public static void SetDesigner(RibbonStatusBar statusBar, object designer)
        {
            statusBar.designer = designer;
        }

        public static void SetDesigner(RibbonContextMenu contextMenu, object designer)
        {
            contextMenu.designer = designer;
        }

        public static void HideChildMenu(RibbonContextMenu contextMenu)
        {
            if (contextMenu.ChildMenu != null)
                contextMenu.ChildMenu.Hide();
        }

        public static void ShowChildMenu(RibbonContextMenu contextMenu)
        {
            if (contextMenu.ChildMenu != null)
                contextMenu.ChildMenu.Show();
        }

        /// <summary>
        /// Returns false when there is no child menu to handle the selection.
        /// </summary>
        public static bool ProcessChildMenuComponentSelected(RibbonContextMenu contextMenu, ISelectionService selectionService)
        {
            if (contextMenu.ChildMenu != null)
                return contextMenu.ChildMenu.OnComponentSelected(selectionService);
            else
                return false;
        }

        /// <summary>
        /// The status bar's event is LayoutPerformed while the ribbon's is LayoutComplete; both are
        /// exposed here under one name. Removal needs the same delegate that was added.
        /// </summary>
        public static void AddLayoutCompleteHandler(RibbonStatusBar statusBar, EventHandler eh)
        {
            statusBar.LayoutPerformed += eh;
        }
        public static void RemoveLayoutCompleteHandler(RibbonStatusBar statusBar, EventHandler eh)
        {
            statusBar.LayoutPerformed -= eh;
        }

        public static void AddLayoutCompleteHandler(Ribbon ribbon, EventHandler eh)
        {
            ribbon.LayoutComplete += eh;
        }
        public static void RemoveLayoutCompleteHandler(Ribbon ribbon, EventHandler eh)
        {
            ribbon.LayoutComplete -= eh;
        }

        public static bool IsRibbonGroup(CommandBase command)
        {
            return command.CommandType == CommandType.RibbonGroup;
        }

        public static int GetCommandIndex(CommandBase command)
        {
            return command.Index;
        }

        public static CommandType GetCommandType(CommandBase command)
        {
            return command.CommandType;
        }

        /// <summary>
        /// Anything that is not a command container reports CommandType.CommandBase.
        /// </summary>
        public static CommandType GetCommandType(System.ComponentModel.Component component)
        {
            ICommandContainer owner = component as ICommandContainer;
            if (owner != null)
                return owner.CommandType;

            return CommandType.CommandBase;
        }

        public static bool IsCommandOwner(CommandBase command)
        {
            // The as-cast binds before !=, so this is true exactly when the command implements
            // ICommandContainer.
            return command as ICommandContainer != null;
        }

        public static bool IsHorizontalLayout(System.ComponentModel.Component component)
        {
            ICommandContainer owner = component as ICommandContainer;
            // Non-containers count as not horizontal.
            return (owner != null && owner.LayoutDirection == BoxStyle.Horizontal);
        }
        /// <summary>
        /// The status bar's child menu is its PopupMenu, while the ribbon overload uses ChildMenu;
        /// both do nothing when the menu is null.
        /// </summary>
        public static void SetChildMenuVisibility(RibbonStatusBar statusBar, bool visible)
        {            
            if (statusBar.PopupMenu != null)
            {
                if(visible)
                    statusBar.PopupMenu.Show();
                else
                    statusBar.PopupMenu.Hide();
            }
        }
        public static void SetChildMenuVisibility(Ribbon ribbon, bool visible)
        {
            if (ribbon.ChildMenu != null)
            {
                if (visible)
                    ribbon.ChildMenu.Show();
                else
                    ribbon.ChildMenu.Hide();
            }
        }

        public static void PerformDesignModeSelectionChanged(RibbonStatusBar statusBar, ISelectionService selectionService)
        {
            if (statusBar.PopupMenu != null)
                statusBar.PopupMenu.OnComponentSelected(selectionService);
        }
        public static void PerformDesignModeSelectionChanged(Ribbon ribbon, ISelectionService selectionService)
        {
            if (ribbon.ChildMenu != null)
                ribbon.ChildMenu.OnComponentSelected(selectionService);
        }

        public static void ShowFileMenu(Ribbon ribbon)
        {
            // The file menu is the application (control box) menu under the application button.
            ribbon.ToggleControlBoxMenu();
        }

        /// <summary>
        /// A null owner or one that is not a command container can parent nothing.
        /// </summary>
        public static bool OwnerCanParentCommandType(object owner, CommandType commandType)
        {
            ICommandContainer cco = owner as ICommandContainer;
            return (cco != null && cco.CanBeParentTo(commandType));
        }

        public static int GetVisibleGroupsCount(Ribbon ribbon)
        {
            return ribbon.VisibleGroupsCount;
        }

        public static Rectangle GetTabBounds(Ribbon ribbon, RibbonTab tab)
        {
            return ribbon.GetTabBounds(tab);
        }

        /// <summary>
        /// Ignored silently when owner is not a command container.
        /// </summary>
        public static void InsertCommand(CommandBase owner, int index, CommandBase command)
        {
            ICommandContainer cco = owner as ICommandContainer;
            if (cco != null)
                cco.InsertCommand(index, command);
        }

        /// <summary>
        /// Inserts into the parent of command, so commandToInsert becomes a sibling at index in the
        /// parent's list; a command without a parent is a no-op.
        /// </summary>
        public static void InsertCommandInOwner(CommandBase command, int index, CommandBase commandToInsert)
        {
            if (command.ParentCommand != null)
                command.ParentCommand.InsertCommand(index, commandToInsert);
        }

        public static int GetSmallItemHeight(RibbonContextMenu cm)
        {
            // The height is read through the ICommandHost interface rather than from the context
            // menu's own members.
            return ((ICommandHost)cm).SmallItemHeight;
        }

        public static void ShowBackStageMenu(Ribbon ribbon)
        {
            ribbon.ShowBackstage();
        }

        /// <summary>
        /// Raise the IDesigner.SetDirty method.
        /// </summary>
        public static void Designer_SetDirty(object designer, System.ComponentModel.Component component, string propertyName)
        {
            // Best effort: a null designer, a designer with no public SetDirty method, or an
            // exception from the call all leave the designer untouched.
            if (designer == null)
                return;

            System.Reflection.MethodInfo setDirty = designer.GetType().GetMethod("SetDirty");
            if (setDirty != null)
            {
                try
                {
                    setDirty.Invoke(designer, new object[] { component, propertyName });
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// Raise the ISelectionService.SetSelectedComponents method.
        /// </summary>
        public static bool Designer_SelectComponent(object designer, System.ComponentModel.Component component)
        {
            if (designer == null)
                return false;

            // Returns the designer's bool answer; a missing method, a failing call or a null or
            // non-bool result (the unboxing throws inside the try) all give false.
            System.Reflection.MethodInfo setSelectedComponents = designer.GetType().GetMethod("SetSelectedComponents");
            if (setSelectedComponents != null)
            {
                try
                {
                    object retVal = setSelectedComponents.Invoke(designer, new object[] { component });
                    return (bool)retVal;
                }
                catch
                {
                }
            }

            return false;
        }

        public static bool Designer_Locked(object designer)
        {
            if (designer == null)
                return false;

            // get_Locked is the accessor method behind a public Locked property, so this reads
            // that property without knowing the designer's type; any failure reports not locked.
            System.Reflection.MethodInfo setSelectedComponents = designer.GetType().GetMethod("get_Locked");
            if (setSelectedComponents != null)
            {
                try
                {
                    bool retVal = (bool)setSelectedComponents.Invoke(designer, null);
                    return retVal;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Three states: null means not yet checked; true or false is the cached probe result
        /// reused by later calls.
        /// </summary>
        private static bool? _janusControlsAreStronglyNamed;
        internal static void CheckJanusControlsAreStronglyNamed()
        {
            if (!_janusControlsAreStronglyNamed.HasValue)
            {
                try
                {
                    // Success of this load by full strong name, with version, culture and public
                    // key token, marks the assemblies as strongly named; any load failure marks
                    // them as not.
                    System.Reflection.Assembly.Load("Janus.Windows.Ribbon, Version=3.4.0.0, Culture=neutral, PublicKeyToken=9f94edfaa660ab12");
                    _janusControlsAreStronglyNamed = true;
                }
                catch
                {
                    _janusControlsAreStronglyNamed = false;
                }
            }

            // A cached false makes every later call throw as well, without loading again.
            if (!_janusControlsAreStronglyNamed.Value)
                throw new Exception("The assemblies of version 4.0 of the Janus Ribbon products are not strongly named that's why they don't work with versions 3.4 of the Janus Ribbon products. To use both versions in your application, you will need to recompile both versions to make them strongly named and use the 'Janus.Windows.NativeInterop.LoadOtherAssembliesHelper()' API.");
        }
    }

    /// <summary>
    /// Pairs an index with a rectangle; Index starts at 0 and dropRect at an empty Rectangle.
    /// </summary>
    internal class TabDropInfo
    {
        public int Index = 0;
        public Rectangle dropRect;
    }
}
