// Stand-in for the server's modes of an attribute's expression (static, dynamic, both ...; the server spells several of them in more than one way).
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaExpressionModeEnum
	{
		Static, STATIC, Expression, EXPRESSION, EXPR, Compile, DYNAMIC, BOTH, Mixed, PREDICATE, Multi, AvecValeurInitialeCalculee,
		StringExpression, Span, NotOk, ELSA, mandatory, Mandatory, STATEMENT, PourEvaluationUniquement, ValueEditor, Standard,
		RawExpression, NOT_VOLATILE_EXPRESSION, Formula, Editor
	}
}
