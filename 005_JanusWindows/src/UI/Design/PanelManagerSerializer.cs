/*
 * Generates designer code for a UIPanelManager. The base type's serializer writes the ordinary
 * statements, and this class appends statements that give each panel its Id, attach it to its
 * parent container's Items, and then rebuild the docked and floating layout through calls on the
 * manager. Serialize first climbs the value's type chain to the UIPanelManager level. If that type
 * comes from another loaded copy of the assembly, it hands the whole job to that assembly's own
 * serializer. Four recursive walkers over the panel definition tree emit the layout code between a
 * CreateDefaultOptionGroupLayout call and a CompleteObjectSerialization call.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Serializes a <see cref="UIPanelManager" /> object to code.
	/// </summary>
	public class PanelManagerSerializer : CodeDomSerializer
	{
		/// <summary>
		/// Looks up a non-public instance or static method by name on the object's runtime type and
		/// invokes it with the given arguments. Public methods are not matched by these flags. A
		/// missing method leaves a null MethodInfo that throws; that, or any invocation failure, is
		/// caught, reported in a message box and turned into a null result.
		/// </summary>
		private object _InvokeMethod(object obj, string methodName, object[] args)
		{
			try
			{
				MethodInfo mi = obj.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
				return mi.Invoke(obj, args);
			}
			catch
			{
				MessageBox.Show("DesignTime: Error retrieving GetProperty value " + methodName);
			}
			return null;
		}

		/// <summary>
		/// Deserializes the specified codedom object into a <see cref="UIPanelManager" /> object.
		/// </summary>
		/// <param name="manager">The <see cref="IDesignerSerializationManager" /> to use during
		/// deserialization.</param>
		/// <param name="codeObject">The CodeDomObject to deserialize.</param>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			// No panel-specific parsing happens here: the serializer registered for
			// UIPanelManager's base class handles the whole code object, including the statements
			// that Serialize appended.
			CodeDomSerializer s = (CodeDomSerializer)manager.GetSerializer(typeof(UIPanelManager).BaseType, typeof(CodeDomSerializer));
			object _p = s.Deserialize(manager, codeObject);

			return _p;
		}

		/// <summary>
		/// Builds a serializer from the assembly that defines the given type. It asks that assembly
		/// for a type with this serializer's full runtime name, ignoring case and throwing if it is
		/// absent, then calls that type's parameterless constructor.
		/// </summary>
		private CodeDomSerializer _loadSerializer(Type obj)
		{
			Type t1 = obj.Assembly.GetType(base.GetType().FullName, true, true);

            Type parameterType = t1;
			// An empty Type array selects the public parameterless constructor; if there is none,
			// c is null and the Invoke below throws.
			ConstructorInfo c = parameterType.GetConstructor(new Type[] { });

			return (CodeDomSerializer)c.Invoke(null);
		}

		/// <summary>
		/// Serializes the specified codedom object.
		/// </summary>
		/// <param name="manager">The <see cref="IDesignerSerializationManager" /> to use during serialization.</param>
		/// <param name="value">The object to be serialized.</param>
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			object retVal = null;
			try
			{
				// Walks the base types until one has a full name equal to UIPanelManager's,
				// ignoring case. For a form-specific class derived from UIPanelManager, t ends on
				// UIPanelManager itself, so the base-type lookup below picks the right level.
				Type t = value.GetType();

				//solve the issue of exntended serialize
				while (t != null && (string.Compare(t.FullName, typeof(UIPanelManager).FullName, true,
					CultureInfo.InvariantCulture) != 0))
				{
					t = t.BaseType;
				}

				// A name match that is not this assembly's UIPanelManager type means the type was
				// loaded from another copy of the assembly. That copy's own serializer is loaded,
				// and its result is returned directly, skipping everything below.
				if ((t != typeof(UIPanelManager)) && 
					(string.Compare(t.FullName, typeof(UIPanelManager).FullName, true,
						CultureInfo.InvariantCulture) == 0))
				{
					CodeDomSerializer am = this._loadSerializer(t);
					return am.Serialize(manager, value);
				}

				// Ordinary property and component statements come from the serializer of
				// UIPanelManager's base class. The panel statements are appended to that same
				// collection, so they follow the manager's standard settings.
				CodeDomSerializer s = (CodeDomSerializer)manager.GetSerializer(t.BaseType, typeof(CodeDomSerializer));
				retVal = s.Serialize(manager, value);

				CodeStatementCollection col = null;
				if (retVal is CodeStatementCollection)
				{
					col = (CodeStatementCollection)retVal;
                }

				UIPanelManager panelManager = (UIPanelManager)value;

                // With no panels, only the base serializer's statements are returned and no layout
                // calls are emitted.
                if (panelManager.Panels.Count > 0)
                {
				    // Panel statements come first, so in the generated code every panel has its
				    // Guid and its container before CreateDefaultOptionGroupLayout and the
				    // element-creation calls run.
				    this._serializePanelInfo(panelManager, panelManager.Panels, col);

				    col.Add(new CodeCommentStatement(""));
				    col.Add(new CodeCommentStatement("Create the layout for the panels."));
				    col.Add(new CodeCommentStatement(""));

				    // The manager is referenced as this.<name>, using the name the serialization
				    // manager gave the value, so every emitted layout call targets this instance's
				    // field.
				    CodeFieldReferenceExpression fMainRef = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), manager.GetName(value));
				    CodeExpression cmdFlyoutPanel = new CodeMethodInvokeExpression(
					    fMainRef, "CreateDefaultOptionGroupLayout");
                    
				    col.Add(cmdFlyoutPanel);

				    // The group layout is read from the live manager. The docked set is handled
				    // before the floating set, and that order carries into the generated calls.
				    PanelManagerGroups pGroups = panelManager.GroupLayoutOptions();

				    // CreateOptionGroup is called on each set before its Group collection is
				    // walked.
				    pGroups.DockedPanels.CreateOptionGroup();

				    this._defineDockedLayoutGroups(pGroups.DockedPanels.Group, col, fMainRef);

				    pGroups.FloatingPanels.CreateOptionGroup();

				    this._defineFlatingLayoutGroups(pGroups.FloatingPanels.Group, col, fMainRef);

				    // Closes the layout sequence; it is emitted after every docked and floating
				    // element call.
				    CodeExpression completeLayoutExpr = new CodeMethodInvokeExpression(
					    fMainRef, "CompleteObjectSerialization");
				    col.Add(completeLayoutExpr);
                }
            }
			catch (Exception ex)
			{
				// Any failure is shown in a message box instead of propagating, including a
				// missing base serializer or a panel without a site. retVal is still returned: it
				// is null if the base serializer never finished, or it holds whatever statements
				// were appended before the error.
				MessageBox.Show(ex.ToString(), "@Dock Items -Diagnosis Inforamtion");
			}
			return retVal;
		}

		/// <summary>
		/// Emits one CreateDockedGroupElement call per top-level docked definition and chooses the
		/// argument list by IsGroup. Groups pass id, group style as an enum field reference, dock
		/// style, group style again as a primitive, size and visibility, then recurse into their
		/// child panels. Plain panels pass only id, dock style, size and visibility.
		/// </summary>
		private void _defineDockedLayoutGroups(UIPanelDefinitionCollection groups, CodeStatementCollection col, 
			CodeFieldReferenceExpression fMainRef)
		{
			CodeExpression hLayoutExpr;
			CodeExpression hId;
			CodeExpression hPanelSize;
			CodeExpression hStyle;
			CodeExpression hGPStyle;
			CodeExpression hVisibility;

            foreach (UIPanelDefinition panelDef in groups)
            {
                // The Guid is written as new Guid("...") from its default string form, which the
                // Guid string constructor parses back to the same value.
                hId = new CodeObjectCreateExpression(typeof(Guid), new CodeExpression[] { new CodePrimitiveExpression(panelDef.Id.ToString()) });
                hStyle = new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(Janus.Windows.UI.Dock.PanelDockStyle)), panelDef.DockStyle.ToString());
                // Size is emitted with literal values; a 200 by 150 panel gives new Size(200,
                // 150).
                hPanelSize = new CodeObjectCreateExpression(typeof(Size), new CodeExpression[] {
					new CodePrimitiveExpression(panelDef.PanelSize.Width),
					new CodePrimitiveExpression(panelDef.PanelSize.Height)
							});
                hVisibility = new CodePrimitiveExpression(panelDef.Visible);
                if (panelDef.IsGroup)
                {
                    hGPStyle = new CodePrimitiveExpression(panelDef.GroupStyle);
                    CodeExpression hGPStyleRef = new CodeFieldReferenceExpression(
                        new CodeTypeReferenceExpression(typeof(Janus.Windows.UI.Dock.PanelGroupStyle)), panelDef.GroupStyle.ToString());

                    hLayoutExpr = new CodeMethodInvokeExpression(fMainRef, "CreateDockedGroupElement",
                        new CodeExpression[] { hId, hGPStyleRef, hStyle, hGPStyle, hPanelSize, hVisibility });

                    col.Add(hLayoutExpr);

                    // Children are emitted right after their group's own call, which gives a
                    // depth-first, parent-before-child order.
                    this._serializeDockedGroupItems(panelDef.Panels, col, fMainRef);
                }
                else
                {
                    hLayoutExpr = new CodeMethodInvokeExpression(fMainRef, "CreateDockedGroupElement",
                        new CodeExpression[] { hId, hStyle, hPanelSize, hVisibility });

                    col.Add(hLayoutExpr);
                }
            }
		}

		/// <summary>
		/// Floating counterpart of the docked walker. Groups pass id, group style reference, group
		/// style primitive, location, size and visibility; plain panels pass id, location, size and
		/// visibility. No dock style is written, and the location comes from PanelPosition as new
		/// Point(x, y).
		/// </summary>
		private void _defineFlatingLayoutGroups(UIPanelDefinitionCollection groups, CodeStatementCollection col,
			CodeFieldReferenceExpression fMainRef)
		{
			CodeExpression hLayoutExpr;
			CodeExpression hId;
			CodeExpression hPanelSize;
			CodeExpression hPanelLocation;
			CodeExpression hGPStyle;
			CodeExpression hVisibility;

			foreach (UIPanelDefinition panelDef in groups)
			{
				hId = new CodeObjectCreateExpression(typeof(Guid), new CodeExpression[] { new CodePrimitiveExpression(panelDef.Id.ToString()) });
				hPanelSize = new CodeObjectCreateExpression(typeof(Size), new CodeExpression[] {
					new CodePrimitiveExpression(panelDef.PanelSize.Width),
					new CodePrimitiveExpression(panelDef.PanelSize.Height)
							});
				hPanelLocation = new CodeObjectCreateExpression(typeof(Point), new CodeExpression[] {
					new CodePrimitiveExpression(panelDef.PanelPosition.X),
					new CodePrimitiveExpression(panelDef.PanelPosition.Y)
							});

				hVisibility = new CodePrimitiveExpression(panelDef.Visible);
				if (panelDef.IsGroup)
				{
					hGPStyle = new CodePrimitiveExpression(panelDef.GroupStyle);
					CodeExpression hGPStyleRef = new CodeFieldReferenceExpression(
						new CodeTypeReferenceExpression(typeof(Janus.Windows.UI.Dock.PanelGroupStyle)), panelDef.GroupStyle.ToString());
					
					hLayoutExpr = new CodeMethodInvokeExpression(fMainRef, "CreateFloatingGroupElement",
					                                             new CodeExpression[]
					                                             	{
					                                             		hId, hGPStyleRef, hGPStyle, hPanelLocation, hPanelSize, hVisibility
					                                             	});
					col.Add(hLayoutExpr);
					// Nested floating items follow their group's call, and each carries the
					// group's Id as its parent.
					this._serializeFloatingGroupItems(panelDef.Panels, col, fMainRef);
				}
				else
				{
					hLayoutExpr = new CodeMethodInvokeExpression(fMainRef, "CreateFloatingGroupElement",
					                                             new CodeExpression[]
					                                             	{hId, hPanelLocation, hPanelSize, hVisibility});
					col.Add(hLayoutExpr);
				}
			}
		}

		/// <summary>
		/// Recursively emits nested docked items. Each call carries the item's own Id and its
		/// Parent's Id, so the generated code can place the item under an element created by an
		/// earlier call. Nested groups recurse after their own call.
		/// </summary>
		private void _serializeDockedGroupItems(UIPanelDefinitionCollection wGroup, CodeStatementCollection col, 
			CodeFieldReferenceExpression fMainRef)
		{
			CodeExpression hCreateExpr;
			CodeExpression hParentId;
			CodeExpression hWgtId;
			CodeExpression hPanelSizeEx;
			CodeExpression hGPStyle;
			CodeExpression hVisibility;

			foreach (UIPanelDefinition itmGroup in wGroup)
			{
				hWgtId = new CodeObjectCreateExpression(typeof(Guid), new CodeExpression[] { new CodePrimitiveExpression(itmGroup.Id.ToString()) });
				hParentId = new CodeObjectCreateExpression(typeof(Guid), new CodeExpression[] { new CodePrimitiveExpression(itmGroup.Parent.Id.ToString()) });
				// DockingSize is written as a single primitive literal, not as the width and
				// height pair used at the top level.
				hPanelSizeEx = new CodePrimitiveExpression(itmGroup.DockingSize);
				hVisibility = new CodePrimitiveExpression(itmGroup.Visible);
				if (itmGroup.IsGroup)
				{
					hGPStyle = new CodePrimitiveExpression(itmGroup.GroupStyle);
					CodeExpression hGPStyleRef = new CodeFieldReferenceExpression(
						new CodeTypeReferenceExpression(typeof(Janus.Windows.UI.Dock.PanelGroupStyle)), itmGroup.GroupStyle.ToString());

					hCreateExpr = new CodeMethodInvokeExpression(fMainRef, "CreateDockedGroupElement",
						new CodeExpression[] { hWgtId, hParentId, hGPStyleRef, hGPStyle, hPanelSizeEx, hVisibility });

					col.Add(hCreateExpr);

					this._serializeDockedGroupItems(itmGroup.Panels, col, fMainRef);
				}
				else
				{
					hCreateExpr = new CodeMethodInvokeExpression(fMainRef, "CreateDockedGroupElement",
						new CodeExpression[] { hWgtId, hParentId, hPanelSizeEx, hVisibility });

					col.Add(hCreateExpr);
				}
			}
		}

		/// <summary>
		/// Same shape as the docked child walker but calls CreateFloatingGroupElement. Nested items
		/// get no location, only DockingSize.
		/// </summary>
		private void _serializeFloatingGroupItems(UIPanelDefinitionCollection wGroup, CodeStatementCollection col,
			CodeFieldReferenceExpression fMainRef)
		{
			CodeExpression hCreateExpr;
			CodeExpression hParentId;
			CodeExpression hWgtId;
			CodeExpression hPanelSize;
			CodeExpression hGPStyle;
			CodeExpression hVisibility;

			foreach (UIPanelDefinition itmGroup in wGroup)
			{
				hWgtId = new CodeObjectCreateExpression(typeof(Guid), new CodeExpression[] { new CodePrimitiveExpression(itmGroup.Id.ToString()) });
				hParentId = new CodeObjectCreateExpression(typeof(Guid), new CodeExpression[] { new CodePrimitiveExpression(itmGroup.Parent.Id.ToString()) });
				hPanelSize = new CodePrimitiveExpression(itmGroup.DockingSize);
				hVisibility = new CodePrimitiveExpression(itmGroup.Visible);
				if (itmGroup.IsGroup)
				{
					hGPStyle = new CodePrimitiveExpression(itmGroup.GroupStyle);
					CodeExpression hGPStyleRef = new CodeFieldReferenceExpression(
						new CodeTypeReferenceExpression(typeof(Janus.Windows.UI.Dock.PanelGroupStyle)), itmGroup.GroupStyle.ToString());

					hCreateExpr = new CodeMethodInvokeExpression(fMainRef, "CreateFloatingGroupElement",
						new CodeExpression[] { hWgtId, hParentId, hGPStyleRef, hGPStyle, hPanelSize, hVisibility });

					col.Add(hCreateExpr);

					this._serializeFloatingGroupItems(itmGroup.Panels, col, fMainRef);
				}
				else
				{
					hCreateExpr = new CodeMethodInvokeExpression(fMainRef, "CreateFloatingGroupElement",
						new CodeExpression[] { hWgtId, hParentId, hPanelSize, hVisibility });

					col.Add(hCreateExpr);
				}
			}
		}

		/// <summary>
		/// Walks the panel tree depth-first. For each panel it emits an assignment of a Guid built
		/// from the panel's Id and writes StaticGroup = true only for static groups; false is left
		/// unwritten. It then recurses into a group's panels and finally adds the panel to its
		/// parent container's Items. Because the recursion comes before the Add, every child is
		/// added to its group before the group is added to its own parent.
		/// </summary>
		private void _serializePanelInfo(UIPanelManager panelManager, UIPanelCollection panels, CodeStatementCollection col)
		{
			CodeFieldReferenceExpression fMainRef;
            CodeExpression objCExpr;
            CodeStatement objStatement;
            CodeExpression objCExpr2;
            Guid intPanelGroupId;
			CodeExpression exLibRef;
            foreach (UIPanelBase objPanel in panels)
			{
                // Reference to object
                fMainRef = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), objPanel.Site.Name);
                
                objCExpr2 = new CodePropertyReferenceExpression(fMainRef, "Name");

                intPanelGroupId = objPanel.Id;
                objStatement = new CodeAssignStatement(objCExpr2, new CodeObjectCreateExpression(typeof(Guid),
					new CodeExpression[] { new CodePrimitiveExpression(intPanelGroupId.ToString()) }));

                col.Add(objStatement);

				if (objPanel is UIPanelGroup)
				{
					if (((UIPanelGroup)objPanel).StaticGroup)
					{
						fMainRef = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), objPanel.Site.Name);
						exLibRef = new CodePropertyReferenceExpression(fMainRef, "StaticGroup");
						objStatement = new CodeAssignStatement(exLibRef, new CodePrimitiveExpression(true));
						col.Add(objStatement);
					}
					this._serializePanelInfo(panelManager, ((UIPanelGroup)objPanel).Panels, col);
				}

                // ParentContainer is cast to Component to reach its site name, so the Items.Add
                // call targets the container's designer field.
                fMainRef = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), ((Component)objPanel.ParentContainer).Site.Name);
                objCExpr = new CodePropertyReferenceExpression(fMainRef, "Items");

                objCExpr = new CodeMethodInvokeExpression(objCExpr, "Add",
                    new CodeExpression[]{ new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), objPanel.Site.Name) });

                col.Add(objCExpr);
			}
		}
	}
}
