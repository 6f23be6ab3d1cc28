/*
 * Serializes UICommand objects for the designer's generated code. Before passing a statement
 * collection to the serializer registered for UICommand's base type, Deserialize scans it for
 * AddRange and Add calls. For each variable those calls reference, it asks the manager for the
 * instance by name. Serialize delegates to the serializer registered for Component.
 */
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.CodeDom;

namespace Janus.Windows.UI.Design
{
	public class UICommandSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			CodeDomSerializer serializer;

			try
			{
				// The delegate is the serializer registered for UICommand's base type, and it does
				// the actual deserialization after the scan.
				serializer = (CodeDomSerializer)manager.GetSerializer(typeof(Janus.Windows.UI.CommandBars.UICommand).BaseType, typeof(CodeDomSerializer));

				if (codeObject is CodeStatementCollection)
				{
					CodeStatementCollection statements = (CodeStatementCollection)codeObject;

						foreach (CodeStatement current in statements)
						{
							if (current is CodeExpressionStatement)
							{
								CodeExpressionStatement expression = (CodeExpressionStatement)current;
								if (expression.Expression is CodeMethodInvokeExpression)
								{
									CodeMethodInvokeExpression method = (CodeMethodInvokeExpression)expression.Expression;
									// Method names are compared ignoring case. Add is handled only
									// when its first argument is a variable reference, and
									// AddRange arguments are read through GetCommands.
									if (string.Compare(method.Method.MethodName, "AddRange", true) == 0)
									{
										string[] commands= GetCommands(method);
										foreach (string command in commands)
										{
											manager.GetInstance(command);
										}
									}
									else if (string.Compare(method.Method.MethodName, "Add", true) == 0 && method.Parameters[0] is CodeVariableReferenceExpression)
									{
										CodeVariableReferenceExpression commandExp = (CodeVariableReferenceExpression)method.Parameters[0];
										manager.GetInstance(commandExp.VariableName);
									}
								}
							}
						}
				}
				// The scan's GetInstance results are discarded; the returned object comes only
				// from the base-type serializer.
				object result = serializer.Deserialize(manager, codeObject);
				return result;
			}
			catch (System.Exception e)
			{
				// Any exception, from the scan or from the delegate, is shown in a message box and
				// null is returned.
				System.Windows.Forms.MessageBox.Show(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Collects variable names from an array-creation first argument: AddRange(new UICommand[]
		/// { cmd1, cmd2 }) gives "cmd1" and "cmd2". Other argument kinds, and array elements that
		/// aren't variable references, give no names.
		/// </summary>
		private string[] GetCommands(CodeMethodInvokeExpression method)
		{
			ArrayList commands = new ArrayList();
			if (method.Parameters[0] is CodeArrayCreateExpression)
			{
				CodeArrayCreateExpression array = (CodeArrayCreateExpression)method.Parameters[0];
				foreach (CodeExpression exp in array.Initializers)
				{
					if (exp is CodeVariableReferenceExpression)
					{
						CodeVariableReferenceExpression reference = (CodeVariableReferenceExpression)exp;
						commands.Add(reference.VariableName);
					}
				}
			}

			string[] result = new string[commands.Count];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = (string)commands[i];
			}
			return result;
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			// Serialization is handed to the serializer registered for Component, so UICommand
			// output follows the default component code generation.
			CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(typeof(System.ComponentModel.Component), typeof(CodeDomSerializer));
			return serializer.Serialize(manager, value);
		}
	}
}
