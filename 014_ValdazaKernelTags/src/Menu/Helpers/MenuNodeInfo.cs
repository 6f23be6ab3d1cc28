/*
 * Holds the data of one menu node and serves it through the ValdazaActionSource interface. A node
 * is filled from a ValdazaOption, whose values are read once with the given context, from a
 * ValdazaTabPage, where only the action is derived, or from an action string alone. Most interface
 * members return fixed answers. The stored values are passed through ValdazaElement.GetStringValue
 * on each read, and Children is assigned by callers after construction.
 */
namespace Valdaza.Kernel.Tags.Menu.Helpers
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Ubiquis.Desktop.Design;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Meta;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.Render;
    using Valdaza.Kernel.Tags.Tab;

    public sealed class MenuNodeInfo : UbiScriptable
        , ValdazaActionSource
    {
        /// <summary>
        /// These fields stay null unless the ValdazaOption constructor fills them; the other
        /// constructors set only the action and, where they do, the action mode.
        /// </summary>
        private object _image;
        private object _destination;  
        private object _target;
        private object _onclick;
        private string _action;
        private object _tooltip;
        private object _subOptionMenu;
        private object _subOption;
        private ValdazaOption _valdazaOption;
        private Nullable<ValdazaActionModeEnum> _valdazaActionMode;
        private bool _selected;
        private UbiDatasource _childs;

        // Constructeur pas défaut obligatoire Pour évaluation des expressions et Nullable
    	public MenuNodeInfo()
        {
            _childs = null;
            _valdazaActionMode = ValdazaActionModeEnum.BATCH_WITH_PARAM;
        }

        public MenuNodeInfo(string action)
        {
            _childs = null;
            // The action mode gets the same BATCH_WITH_PARAM default as the parameterless
            // constructor.
            _action = action;
            _valdazaActionMode = ValdazaActionModeEnum.BATCH_WITH_PARAM;
        }

        public MenuNodeInfo(ProgEvalContext ctx, ValdazaOption opt)
	    {
            // Every value is read from opt with ctx here, once. Selection comes from opt.GetIsOpen
            // and the action mode from the option instead of the default.
            _valdazaOption = opt;
	        _image = opt.GetImage(ctx);
	        _destination = opt.GetDestination(ctx);
            _target = opt.GetTarget(ctx);
	        _onclick = opt.GetOnClick(ctx);
	        _action = opt.GetActionResult(ctx);
	        _tooltip = opt.GetToolTip(ctx);
            _selected = opt.GetIsOpen();
	        _subOptionMenu = opt.GetSubOptionMenu(ctx);
	        _subOption = opt.GetSubOption(ctx);
            _valdazaActionMode = opt.GetActionMode();
	    }

        public MenuNodeInfo(ProgEvalContext ctx, ValdazaTabPage tabPage)
        {
            // Both tabPage.ParentResource and its Parent are dereferenced, so neither may be null.
            // This path leaves the option and the action mode null.
            _action = tabPage.GetActionResult(ctx);
            string subPageId = tabPage.GetSubPage();
            ValdazaElement menuContainer = tabPage.ParentResource.Parent;
            string containerName = menuContainer.GetNameOrId(ctx);

            // When the tab page gives no action but names a sub page, a script call is built
            // instead. For example, container "menu1" and sub page "p2" give
            // session.SetSubSection('menu1', 'p2').
            if (String.IsNullOrEmpty(_action)
                && !String.IsNullOrEmpty(subPageId)
                )
            {
                _action = "session.SetSubSection('"
                    + containerName
                    + "', '"
                    + subPageId
                    + "')";
            }
        }

        #region ValdazaActionSource Members
        public string GetImage(ProgEvalContext ctx)
        {
            // Each of these getters resolves its stored field through
            // ValdazaElement.GetStringValue with the caller's context.
            return ValdazaElement.GetStringValue(_image, ctx);
        }

        public string GetDestination(ProgEvalContext ctx)
        {
            return ValdazaElement.GetStringValue(_destination, ctx);
        }

        public string GetTarget(ProgEvalContext ctx)
        {
            return ValdazaElement.GetStringValue(_target, ctx);
        }

        public string GetOnClick(ProgEvalContext ctx)
        {
            return ValdazaElement.GetStringValue(_onclick, ctx);
        }

        public string GetActionResult(ProgEvalContext ctx)
        {
            // _action is already a string, but it still goes through the same resolution as the
            // object fields.
            return ValdazaElement.GetStringValue(_action, ctx);
        }

        public void SetAction(string action)
        {
            _action = action;
        }
        
        public string GetToolTip(ProgEvalContext ctx)
        {
            return ValdazaElement.GetStringValue(_tooltip, ctx);
        }

        public bool GetIsAsync()
        {
            // Fixed answers: a menu node is never async and has no async page, while
            // GetSimplifyUrl always returns true.
            return false;
        }

        public string GetAsyncPage()
        {
            return null;
        }

        public bool GetSimplifyUrl()
        {
            return true;
        }

        public string GetConfirmAlert(ProgEvalContext evalCtx)
        {
            return null; // Configm message is not used for menu, only for button
        }

        public ValdazaOption valdazaOption
        {
            get { return _valdazaOption; }
        }

        public ValdazaResource ParentResource
        {
            // A node reports no parent resource, no root resource and an empty name or id.
            get { return null; }
        }

        public ValdazaResource ParentRootResource
        {
            get { return null; }
        }

        public string GetNameOrId(ProgEvalContext evalCtx)
        {
            return "";
        }

        public bool GetDefaultEnterKey(ProgEvalContext evalCtx)
        {
            return false; // Default enter key is not used for MenuItems
        }

        public bool GetActionCondition(ProgEvalContext evalCtx)
        {
            return true;
        }

        public Nullable<ValdazaActionModeEnum> ActionMode
        {
            // The value is the option's mode for the option constructor, BATCH_WITH_PARAM for the
            // two simple constructors, and null for the tab page constructor.
            get { return _valdazaActionMode; }
        }

        public Nullable<ValdazaIndexModeEnum> IndexMode
        {
            // Always INDIRECT and never null, despite the nullable type.
            get { return ValdazaIndexModeEnum.INDIRECT; }
        }

        public string GetActionScript(ProgEvalContext evalCtx)
        {
            return null;
        }
        #endregion

	    [Browsable(false)
        , ReadOnly(true)
        ]
	    public UbiDatasource Children 
        { 
            // Null until a caller assigns it, since every constructor either sets it to null or
            // leaves it unset.
            get { return _childs; }
            set { _childs = value; }
        }

        [
        ReadOnly(true)
        , Browsable(false)
        ]
        public bool IsSelected
        {
            // Set from GetIsOpen by the option constructor and false otherwise, until a caller
            // changes it.
            get { return _selected; }
            set { _selected = value; }
        }


	    public string Action
	    {
		    // Write-only, with the same effect as SetAction.
		    set {_action = value;}
	    }

        public object subOption
        {
            get { return _subOption; }
        }

        public object subOptionMenu
        {
            get { return _subOptionMenu; }
        }

        public bool GetUseSecurityProvider()
        {
            // Returns false unconditionally for menu nodes.
            return false;
        }
    }
}
