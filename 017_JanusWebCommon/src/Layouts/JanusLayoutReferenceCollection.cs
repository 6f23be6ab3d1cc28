// Port of 024_JanusWindowsCommon's Janus.Windows.Common.Layouts.JanusLayoutReferenceCollection into the web namespace (the web assembly holds no copy of its own).
using System;
using System.Collections;
using System.Globalization;

namespace Janus.Web.Common.Layouts
{
#region SubItem Collections
	public class JanusLayoutReferenceCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}
		
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}
		
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			int index = 0;
			PropertyValue LayoutReferenceProp = reader["JanusLayoutReference" + index];
			while (LayoutReferenceProp != null)
			{
				JanusLayoutReference LayoutReference = new JanusLayoutReference();
				LayoutReferenceProp.DeserializeObject(LayoutReference);
				InnerList.Add(LayoutReference);
				index++;
				LayoutReferenceProp = reader["JanusLayoutReference" + index];
			}
		}
		
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			int index = 0;
			foreach (JanusLayoutReference LayoutReference in this)
			{
				writer.AddValue("JanusLayoutReference" + index, LayoutReference);
				index++;
			}
		}
		
		public JanusLayoutReferenceCollection()
		{
		}
		
		public JanusLayoutReference Add(object instance)
		{
			return Add(GenerateRefenrenceId(), instance);
		}
		
		public JanusLayoutReference Add(string referenceId, object instance)
		{
			JanusLayoutReference Reference = new JanusLayoutReference(referenceId, instance);
			Add(Reference);
			return Reference;
		}
		
        public void Add(JanusLayoutReference reference)
		{
			InnerList.Add(reference);
		}
		
		public void AddRange(JanusLayoutReference[] references)
		{
			foreach (JanusLayoutReference reference in references)
			{
				InnerList.Add(reference);
			}
		}
		
		public JanusLayoutReference this[int index]
		{
			get
			{
				return (JanusLayoutReference)InnerList[index];
			}
		}
		
		public JanusLayoutReference this[string referenceId]
		{
			get
			{
				foreach (JanusLayoutReference reference in this)
				{
					if (string.Compare(reference.ReferenceId, referenceId, true, CultureInfo.InvariantCulture) == 0)
						return reference;
				}
				return null;
			}
		}
		
		public bool Contains(string referenceId)
		{
			return this[referenceId] != null;
		}
		
		public bool Contains(JanusLayoutReference reference)
		{
			return List.Contains(reference);
		}
		
		public int IndexOf(JanusLayoutReference reference)
		{
			return List.IndexOf(reference);
		}
		
		string GenerateRefenrenceId()
		{
			int iRef = 1;
			string sRefA = "LayoutReference" + iRef +"";
			while (Contains(sRefA))
			{
				iRef++;
				sRefA = "LayoutReference" + iRef +"";
			}
			return sRefA;
		}
		
		public void Remove(string referenceId)
		{
			JanusLayoutReference reference = this[referenceId];
			if (reference != null)
				List.Remove(reference);
		}
		
		public void CopyTo(JanusLayoutReference[] array, int index)
		{
			List.CopyTo(array, index);
		}
		
		public void Remove(JanusLayoutReference reference)
		{
			List.Remove(reference);
		}
	}
	#endregion
}
