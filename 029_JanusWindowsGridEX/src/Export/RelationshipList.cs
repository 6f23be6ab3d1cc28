/*
 * Keeps one ExcelXmlStyle per distinct setting, returning the id of a matching stored entry
 * instead of adding a duplicate.
 */
using System.Collections;

namespace Janus.Windows.GridEX.Export
{
	internal class RelationshipList
	{
		ArrayList relationships;

		public RelationshipList()
		{
			relationships = new ArrayList();
		}

		public string GetRelationshipId(ExcelXmlStyle relationship)
		{
			if (relationship.IsEmpty())
				return null;
			foreach (ExcelXmlStyle existing in relationships)
			{
				if (existing.SetsSameAs(relationship))
					return existing.b();
			}
			if (relationship.b() == null)
				relationship.b("rId" + (relationships.Count + 1));
			relationships.Add(relationship);
			return relationship.b();
		}

		public ArrayList GetRelationships()
		{
			return relationships;
		}
	}
}
