using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Janus.Web.GridEX.EditControls
{
	/// <summary>
	/// Resolves a data source and data member to the list of items to bind.
	/// </summary>
	internal static class JanusDataSource
	{
		/// <summary>
		/// The list of a data source: a list source's list (the member's list when it holds several, the first
		/// when no member is given), or the data source itself when it is enumerable; null otherwise.
		/// </summary>
		internal static IEnumerable GetResolvedDataSource(object dataSource, string dataMember)
		{
			if (dataSource == null)
				return null;
			IListSource listSource = dataSource as IListSource;
			if (listSource != null)
			{
				IList list = listSource.GetList();
				if (!listSource.ContainsListCollection)
					return list;
				ITypedList typedList = list as ITypedList;
				if (typedList != null)
				{
					PropertyDescriptorCollection members = typedList.GetItemProperties(new PropertyDescriptor[0]);
					if (members.Count == 0)
						return null;
					PropertyDescriptor member = string.IsNullOrEmpty(dataMember) ? members[0] : members.Find(dataMember, true);
					if (member == null || list.Count == 0)
						return null;
					return member.GetValue(list[0]) as IEnumerable;
				}
				return null;
			}
			return dataSource as IEnumerable;
		}
	}
}
