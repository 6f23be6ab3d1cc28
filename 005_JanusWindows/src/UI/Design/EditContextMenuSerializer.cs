/*
 * Customizes designer code generation for the edit context menu component. Serialize delegates to
 * the base type's CodeDom serializer, strips casts-to-ISupportInitialize calls from the generated
 * statements, and appends one SetContextMenu call per child control. When the value's type shares
 * its full name but comes from a different assembly, the work is handed to the same-named
 * serializer class loaded from that assembly. Deserialize simply forwards to the base type's
 * serializer.
 */
namespace Janus.Windows.UI.Design
{
  public class EditContextMenuSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer
  {
    public override object Deserialize(
      System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager,
      object codeObject)
    {
      // Asks the manager for the serializer registered for the base type of UIEditContextMenu, so
      // reading code back needs no custom handling here.
      System.ComponentModel.Design.Serialization.CodeDomSerializer cds = (
        System.ComponentModel.Design.Serialization.CodeDomSerializer)
        manager.GetSerializer(
          typeof(Janus.Windows.UI.CommandBars.UIEditContextMenu).BaseType,
          typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));

      object obj = cds.Deserialize(manager, codeObject);

      return obj;
    }

    /// <summary>
    /// Finds the class with this serializer's full name inside the assembly that defines t and
    /// creates it with its parameterless constructor. GetType is called with throwOnError true and
    /// ignoreCase true, so a missing type throws instead of returning null.
    /// </summary>
    private System.ComponentModel.Design.Serialization.CodeDomSerializer GetSerializerFromCallingAssembly(
      System.Type t)
    {
      System.Type st = t.Assembly.GetType(
        this.GetType().FullName, true, true);

      System.Reflection.ConstructorInfo ci = st.GetConstructor(new System.Type[] { });

      return (System.ComponentModel.Design.Serialization.CodeDomSerializer)ci.Invoke(null);
    }

    public override object Serialize(
      System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager,
      object value)
    {
      object obj = null;
      try
      {
        // True only when the value's type is a different Type object whose full name matches
        // case-insensitively, meaning a same-named UIEditContextMenu loaded from another assembly.
        if (value.GetType() != typeof(Janus.Windows.UI.CommandBars.UIEditContextMenu) &&
          string.Compare(value.GetType().FullName,
            typeof(Janus.Windows.UI.CommandBars.UIEditContextMenu).FullName,
            true, System.Globalization.CultureInfo.InvariantCulture) == 0)
        {
          System.ComponentModel.Design.Serialization.CodeDomSerializer cds =
            this.GetSerializerFromCallingAssembly(value.GetType());
          return cds.Serialize(manager, value);
        }

        // The base type's serializer produces the standard statements, which are then edited
        // below.
        System.ComponentModel.Design.Serialization.CodeDomSerializer codeDomSerializer =
           (System.ComponentModel.Design.Serialization.CodeDomSerializer)manager.GetSerializer(
             value.GetType().BaseType,
             typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));

        obj = codeDomSerializer.Serialize(manager, value);

        System.CodeDom.CodeStatementCollection csc = null;

        if (obj is System.CodeDom.CodeStatementCollection)
        {
          csc = (System.CodeDom.CodeStatementCollection)obj;

          // Walks backwards so RemoveAt does not shift the indices of statements not yet checked.
          for (int i = csc.Count - 1; i >= 0; i--)
          {
            if (csc[i] is System.CodeDom.CodeExpressionStatement)
            {
              System.CodeDom.CodeExpressionStatement ces =
                (System.CodeDom.CodeExpressionStatement)csc[i];

              if (ces.Expression is System.CodeDom.CodeMethodInvokeExpression)
              {
                System.CodeDom.CodeMethodInvokeExpression cmie =
                  (System.CodeDom.CodeMethodInvokeExpression)ces.Expression;

                if (cmie.Method.TargetObject is System.CodeDom.CodeCastExpression)
                {
                  System.CodeDom.CodeCastExpression cce =
                    (System.CodeDom.CodeCastExpression)cmie.Method.TargetObject;

                  // Matches a cast whose target type name equals ISupportInitialize's full name
                  // ignoring case, such as ((ISupportInitialize)x).BeginInit(), and drops that
                  // whole statement.
                  if (string.Compare(cce.TargetType.BaseType,
                    typeof(System.ComponentModel.ISupportInitialize).FullName, true) == 0)
                  {
                    csc.RemoveAt(i);
                  }
                }
              }
            }
          }
        }

        Janus.Windows.UI.CommandBars.UIEditContextMenu cm =
          (Janus.Windows.UI.CommandBars.UIEditContextMenu)value;

        if (cm.Controls != null)
        {
          if (cm.Controls.Count > 0)
          {
            // Appends, per child control,
            // this.<owner>.EditContextMenuDefault.SetContextMenu(this.<control>, true), using the
            // names the manager assigned to the owner and the control.
            foreach (System.Windows.Forms.Control ctrl in cm.Controls)
            {
              System.CodeDom.CodeFieldReferenceExpression cfr_ctrl_ContextMenu =
                new System.CodeDom.CodeFieldReferenceExpression(
                  new System.CodeDom.CodeThisReferenceExpression(),
                  manager.GetName(cm.Owner));

              System.CodeDom.CodePropertyReferenceExpression cpr_ctrl_ContextMenu_EditContextMenuDefault =
                new System.CodeDom.CodePropertyReferenceExpression(cfr_ctrl_ContextMenu, "EditContextMenuDefault");

              System.CodeDom.CodeFieldReferenceExpression cfr_otherControl =
                new System.CodeDom.CodeFieldReferenceExpression(
                  new System.CodeDom.CodeThisReferenceExpression(),
                  manager.GetName(ctrl));

              System.CodeDom.CodePrimitiveExpression cpr_true = new System.CodeDom.CodePrimitiveExpression(true);

              System.CodeDom.CodeMethodInvokeExpression cmie =
                new System.CodeDom.CodeMethodInvokeExpression(
                  cpr_ctrl_ContextMenu_EditContextMenuDefault,
                  "SetContextMenu",
                  new System.CodeDom.CodeExpression[] { cfr_otherControl, cpr_true });

              csc.Add(cmie);
            }
          }
        }
      }
      catch (System.Exception exc)
      {
        // Any failure is shown in a message box instead of propagating, and whatever obj holds at
        // that point is returned.
        System.Windows.Forms.MessageBox.Show(exc.ToString(),
          "Janus.Windows.UI.Design.EditContextMenuSerializer.Serialize");
      }

      return obj;
    }
  }
}
