// Stand-in for the host kernel's interface of objects whose properties a form edits.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface UbiPropertyContainer
	{
		void AddPropertyConstraints(UbiEvaluationContext evalContext, UbiExpression expression, string bindingName, UbiValidateConstraints constraints);
		void Validate(UbiEvaluationContext evalContext, UbiErrorContainer formErrors);
		bool IsPropertyEditable(string propertyName);
	}
}
