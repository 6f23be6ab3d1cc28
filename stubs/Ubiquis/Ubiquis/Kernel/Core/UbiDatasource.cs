// Stand-in for the host kernel's interface of data sources that lists page through.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface UbiDatasource
	{
		IEnumerator GetPageIterator(int page, int length, int lastPageLength);
		int Count { get; }
		UbiDatasource SortedBy(string str);
		UbiDomain ElementDomain { get; }
		int MatchObject(UbiExpression keyExp, UbiEvaluationContext evalCx, string str, bool ignoreCase);
	}
}
