using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Delegates all real work to the serializer registered for the base type of UICommand, adding
	/// only a pre-pass that requests collection items before the base serializer reads the code.
	/// </summary>
	public class UICommandSerializer : CodeDomSerializer
	{
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            try
            {
                
                // We need to get hold of the real inherited CodeDomSerializer
                // as we want all the inherited behaviour
                CodeDomSerializer baseClassSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(Janus.Windows.UI.CommandBars.UICommand).BaseType, typeof(CodeDomSerializer));
                
                // We also need to add our hook into the Serializer
                // If the codeObject is a CodeStatementCollection then
                // it means that this code is that from the InitializeComponent Method          
                if (codeObject is CodeStatementCollection)
                {
                    CodeStatementCollection col = (CodeStatementCollection)codeObject;

                    #region Looking for the Add and AddRange statements in the InitializeComponent Method
                    foreach (CodeStatement st in col)
                    {
                        if (st is CodeExpressionStatement)
                        {
                            // Checking if it is an Statement or an expression
                            CodeExpressionStatement expSt = (CodeExpressionStatement)st;
                            if (expSt.Expression is CodeMethodInvokeExpression)
                            {
                                // If it is an expresion, then check is a Method.Invoke statment
                                // (because we will be dealing here with the AddRange method)
                                CodeMethodInvokeExpression invoke = (CodeMethodInvokeExpression)expSt.Expression;
                                // Method names compare case-insensitively, so "addrange" and
                                // "ADDRANGE" also match.
                                if (string.Compare(invoke.Method.MethodName, "AddRange", true) == 0)
                                {
                                    // Ok, we are in the clear now and can extract the items from the statement
                                    // and invoke the GetInstance method of the IDesignerSerializationManager, 
                                    // so that we can push them to the top of the CodeStatementCollection.
                                    string[] itemsInGroup = GetMembersInGroup(invoke);
                                    foreach (string member in itemsInGroup)
                                        manager.GetInstance(member);
                                }
                                else if(String.Compare(invoke.Method.MethodName, "Add", true) == 0 &&
                                    invoke.Parameters[0] is CodeVariableReferenceExpression)
                                {
                                    CodeVariableReferenceExpression item = (CodeVariableReferenceExpression)invoke.Parameters[0];
                                    manager.GetInstance(item.VariableName);
                                }
                            }
                        }
                    }
                    #endregion
                }
                // The statements were only scanned, not changed, so the base serializer reads the
                // full original collection after the referenced items have been requested from the
                // manager.
                object ret = baseClassSerializer.Deserialize(manager,codeObject);
                
                return ret;
            }
            catch (Exception e)
            {
                // Any failure, including in the base serializer, is shown to the designer user
                // instead of propagating, and null is returned as the deserialized object.
                MessageBox.Show(e.ToString());
                return null;
            }
        }
        
        /// <summary>
        /// Gets the items inside the AddRange Method.
        /// </summary>
        /// <param name="md">The method invocation that holds our items.</param>
        /// <returns>An String[] array with the items</returns>
        private string[] GetMembersInGroup(CodeMethodInvokeExpression md)
        {
            ArrayList items = new ArrayList();
            
            // Only an inline array creation is inspected; an AddRange argument held in a variable
            // or field gives an empty result, so nothing is requested for it.
            if (md.Parameters[0] is CodeArrayCreateExpression)
            {
                CodeArrayCreateExpression array = (CodeArrayCreateExpression)md.Parameters[0];
                foreach(CodeExpression ex in array.Initializers)
                {
                    // Initializers that are not plain variable references, such as field
                    // references or new expressions, are skipped, so a range of three items where
                    // one is "this.x" gives two names.
                    if (ex is CodeVariableReferenceExpression)
                    {
                        CodeVariableReferenceExpression var = (CodeVariableReferenceExpression)ex;
                        items.Add(var.VariableName);
                    }
                }
            }
            
            // Copies the collected names into a typed array; zero matches give an empty array, not
            // null.
            string[] names = new string[items.Count];
            
            for (int i=0; i<names.Length; i++)
                names[i] = (string)items[i];
            
            return names;
        }
        
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            // We need to get hold of the real inherited CodeDomSerializer
            // as we want all the inherited behaviour
            CodeDomSerializer baseClassSerializer = (CodeDomSerializer) manager.GetSerializer(
                value.GetType().BaseType, typeof(CodeDomSerializer));

            // Invoke the baseclass serializer to all the default serialization
            return baseClassSerializer.Serialize(manager,value);
        }
    }
}
