/*
 * Produces and reads designer code for UIEditContextMenu by handing off to the CodeDom serializer
 * registered for its base type. If the value's type matches UIEditContextMenu only by full name,
 * it comes from another loaded assembly, and Serialize hands it to that assembly's copy of this
 * serializer. Otherwise it edits the base output in two steps. It drops calls made through an
 * ISupportInitialize cast. It then appends one SetUseJanusEditMenu call per extended control, so
 * running the generated code registers those controls with the menu again.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Reflection;
using System.Windows.Forms;

using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Design
{
    public class EditContextMenuSerializer: CodeDomSerializer
    {
        /// <summary>
        /// Reading needs no custom step because the added statements are ordinary method calls, so
        /// the base type's serializer rebuilds the object.
        /// </summary>
        public override object Deserialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager,
            object codeObject)
        {
            CodeDomSerializer originalSerializer=(CodeDomSerializer)manager.GetSerializer(typeof(UIEditContextMenu).BaseType,typeof(CodeDomSerializer));
            object obj=originalSerializer.Deserialize(manager,codeObject);
            return obj;
        }
        /// <summary>
        /// Finds a type with this serializer's full name in the assembly that defines objType,
        /// ignoring case and throwing if none exists. It then creates that type through its
        /// parameterless constructor.
        /// </summary>
        private CodeDomSerializer GetWrappedCodeDomSerializer(Type objType)
        {
            Type serializerType=objType.Assembly.GetType(this.GetType().FullName,true,true);
            ConstructorInfo ctor=serializerType.GetConstructor(new Type[]{});
            return (CodeDomSerializer)ctor.Invoke(null);
        }
        public override object Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object value)
        {
            object codeObject=null;
            try
            {
                // The type objects differ but the names match ignoring case, so the value belongs
                // to another assembly's copy of the class, and the cast to UIEditContextMenu below
                // would fail.
                if (value.GetType()!=typeof(UIEditContextMenu) && string.Compare(value.GetType().FullName,typeof(UIEditContextMenu).FullName,true,System.Globalization.CultureInfo.InvariantCulture)==0)
                {
                    CodeDomSerializer serializer=GetWrappedCodeDomSerializer(value.GetType());
                    return serializer.Serialize(manager, value);
                }
                CodeDomSerializer originalSerializer=(CodeDomSerializer)manager.GetSerializer(value.GetType().BaseType,typeof(CodeDomSerializer));
                codeObject=originalSerializer.Serialize(manager,value);
                CodeStatementCollection stat=null;
                if (codeObject is CodeStatementCollection)
                {
                    stat=(CodeStatementCollection)codeObject;
                    // Walks backward so that RemoveAt does not shift statements that are still to
                    // be checked.
                    for(int i=stat.Count-1;i>=0;i--)
                    {
                        if (stat[i] is CodeExpressionStatement)
                        {
                            CodeExpressionStatement st=(CodeExpressionStatement)stat[i];
                            if (st.Expression is CodeMethodInvokeExpression)
                            {
                                CodeMethodInvokeExpression meth=(CodeMethodInvokeExpression)st.Expression;
                                if (meth.Method.TargetObject is CodeCastExpression)
                                {
                                    CodeCastExpression castExpr=(CodeCastExpression)meth.Method.TargetObject;
                                    // Removes each statement whose call target is cast to
                                    // ISupportInitialize, such as BeginInit and EndInit calls on
                                    // the menu.
                                    if (string.Compare(castExpr.TargetType.BaseType,typeof(ISupportInitialize).FullName,true)==0)
                                        stat.RemoveAt(i);
                                }                            
                            }
                        }
                    }
                }
                UIEditContextMenu uiMenu=(UIEditContextMenu)value;

                // additional code to add the child components to the menu
                if (uiMenu._extendedControls!=null && uiMenu._extendedControls.Count>0)
                {
                    foreach(System.Windows.Forms.Control c in uiMenu._extendedControls)
                    {
                        // For a menu named m and a control named c, this builds
                        // this.m.SetUseJanusEditMenu(this.c, true) from the names the designer
                        // assigned.
                        CodeFieldReferenceExpression uiMenuField=new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), manager.GetName(uiMenu));
                        CodeFieldReferenceExpression customizedControlField=new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), manager.GetName(c));
                        CodePrimitiveExpression prim=new CodePrimitiveExpression(true);
                        CodeMethodInvokeExpression method =
                            new CodeMethodInvokeExpression(uiMenuField, "SetUseJanusEditMenu", new CodeExpression[]{customizedControlField,prim});
                        stat.Add(method);
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are shown instead of thrown. Whatever codeObject held at that point is
                // returned, which is null if the base serializer failed.
                MessageBox.Show(ex.ToString(),"Serialize Error");
            }
            return codeObject;
        }
    }
}
