/*
 * Designer for a single command that offers one verb to jump to the command's parent in the
 * designer. That verb is available only when the parent is itself a sited Component, and it is
 * labelled with the parent's site name.
 */
using System.ComponentModel.Design;
using System;
using System.ComponentModel;

namespace Janus.Windows.Ribbon.Design
{
    internal class CommandDesigner : ComponentDesigner, ITreeDesigner
    {
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandDesigner"/> class.
        /// </summary>
        public CommandDesigner()
        {
        }
        #endregion

        #region Menu Commands

        /// <summary>
        /// Returns null when no sited parent exists, so that Verbs can fall back to the base verbs.
        /// For example, a parent sited as "ribbonGroup1" gives the verb "ribbonGroup1 Command".
        /// </summary>
        private DesignerVerb GetDesignerVerb()
        {
            string verbname = null;

            Component c = GetObject();
            if (c != null)
            {
                if (c.Site != null)
                {
                    verbname = c.Site.Name;
                }
            }

            if (verbname != null)
            {
                DesignerVerb verb2 = new DesignerVerb(verbname + " Command" , new System.EventHandler(this.OnMyVerb));
                return verb2;
            }
            return null;
        }

        /// <summary>
        /// Gets the designer verbs for the command.
        /// </summary>
        /// <value></value>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb verb = this.GetDesignerVerb();
                if (verb != null)
                {
                    DesignerVerb[] myVerbs = { verb };
                    return new DesignerVerbCollection(myVerbs);
                }
                return base.Verbs; 
            }
        }

        /// <summary>
        /// Looks the parent up again at click time and makes it the only selected component.
        /// </summary>
        private void OnMyVerb(object sender, System.EventArgs e)
        {
           Component c = GetObject();
            if (c != null)
            {
                ISelectionService s = (ISelectionService)GetService(typeof(ISelectionService));

                System.Collections.ArrayList a = new System.Collections.ArrayList();
                a.Add(c);
                s.SetSelectedComponents(a);
            }
        }
        /// <summary>
        /// Yields the designed command's parent, but only if that parent is a Component with a
        /// Site. Every other case returns null.
        /// </summary>
        private Component GetObject()
        {

            if (Component is CommandBase )
            {
                CommandBase objCommand  = Component as CommandBase  ;
                if (objCommand.GetParent() != null)
                {
                    if (objCommand.GetParent() is Component)
                    {
                        Component c = objCommand.GetParent() as Component;
                        if (c.Site != null)
                            return c;
                    }

                }

            }
            return null;
        }

        #endregion

    }
}
