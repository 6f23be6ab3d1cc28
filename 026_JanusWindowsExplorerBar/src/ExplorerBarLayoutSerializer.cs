using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Design-time code serializer of ExplorerBarLayout (named by its DesignerSerializer attribute): serializes a
	/// layout the way the standard serializer of its base type does.
	/// </summary>
	internal class ExplorerBarLayoutSerializer : CodeDomSerializer
	{
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(object), typeof(CodeDomSerializer));
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return this.GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			return this.GetBaseSerializer(manager).Serialize(manager, value);
		}
	}
}
