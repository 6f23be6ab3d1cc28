// Stand-in for the server's engine error messages.
using System;

namespace Valdaza.Kernel.Core.Globalization
{
	public class EngineLocalizedStringsBase
	{
		public const string ERR_ASSIGNING_PROPERTY = "Error assigning property {0}";
		public const string ERR_ASSIGN_READONLY = "Cannot assign a read-only property: ";
		public const string ERR_BAD_ARGUMENT_NUMBER = "Method {0} expects {1} arguments";
		public const string ERR_BAD_EXPRESSION = "Bad {0} expression: {1}";
		public const string ERR_BAD_METHOD_RESOLVE = "Cannot resolve method {0}";
		public const string ERR_BAD_PROPERTY_DECLARATION = "Bad property declaration {0}";
		public const string ERR_BAD_SCOPE = "Bad scope: ";
		public const string ERR_COMPILE_METHOD = "Error compiling method ";
		public const string ERR_COMPILE_PROPERTY = "Error compiling property ";
		public const string ERR_COMPILE_SCRIPT = "Error compiling script ";
		public const string ERR_EVAL_SCRIPTASSIGN = "Error assigning {0} in {1} {2}";
		public const string ERR_EVAL_SCRIPTEXPRESSION = "Error evaluating {0} {1}";
		public const string ERR_INVALID_ASSIGN_TARGET = "Invalid assign target ";
		public const string ERR_INVALID_ELEMENT = "Invalid element {0}";
		public const string ERR_INVALID_EVALUATION_SOURCE = "Invalid evaluation source";
		public const string ERR_INVALID_SCRIPT_MEMBER = "Invalid script member {0}";
		public const string ERR_INVALID_TARGET = "Invalid target";
		public const string ERR_MISSING_ATTRIBUTE = "Missing attribute ";
		public const string ERR_NAME_NOT_DEFINE_IN_CONTEXT = "Name {0} is not defined in {1}";
		public const string ERR_PROPERTY_USE_BD = "Property {0} uses the database";
		public const string ERR_RENDER_BAD_ELEMENT = "Bad element to render";
		public const string ERR_WRONG_MENU_NODE_TYPE = "Wrong menu node type";
	}
}
