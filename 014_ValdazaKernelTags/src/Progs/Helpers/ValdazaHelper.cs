/*
 * Builds a filter expression string from a script's properties. Each property except the one named
 * Target encodes two things in its demangled name: a group-change count and a condition template
 * with a '?' placeholder. The property's formatted value is substituted into that template.
 * Conditions are joined with AND or OR depending on how many groups are open, parentheses come
 * from the group counts, and unbalanced nesting throws.
 */
using System;
using System.Diagnostics;
using Valdaza.Kernel.Tags.Progs;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Core;

namespace Valdaza.Kernel.Tags.Progs.Helpers {
    using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
    public class ValdazaHelper
    {
        public static readonly string FilterTargetPropertyName = "Target";


        //------------------GetFilter--------------------------
        private static string _getOp(int depth)
        {
            // Odd nesting levels join with OR and even ones with AND, so nested groups alternate.
            // For example, level 0 gives AND and level 1 gives OR.
            if ((depth % 2) != 0)
            {
                return " OR ";
            }
            return " AND ";
        }


        /// <summary>
        /// retrieve property value
        /// </summary>
        /// <param name="script"></param>
        /// <param name="prop"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static string _getValue(Script script, Property prop, SbfContext context)
        {
            object v = prop.GetValue(context, script);
            if (v == null)
            {
                return null;
            }
            string s = prop.Domain.FormatConstant(v);

			// A null value, an empty formatted string and a formatted empty literal '' all count
			// as no value, which lets the condition be dropped.
			if (s.Length <= 0 || s.Equals("''")) 
            {
                return null;
			}

			return s;
        }

        /// <summary>
        /// get SQL filter from script
        /// </summary>
        /// <param name="script"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetFilter(Script script, SbfContext context)
        {
            string filter = "";
            // allGroup counts the parentheses already open in filter. depth holds group changes
            // not yet written, and a negative value means closings are still owed.
            int allGroup = 0, depth = 0;
            if ((script == null) || (script.Properties == null))
            {
                UbiLog.Debug("Script = NULL");
                return "";
            }

            foreach (Property prop in script.Properties)
            {
                string name = prop.Name;
                if (!name.ToLower().Equals(ValdazaHelper.FilterTargetPropertyName.ToLower()))
                {
                    string value, newName;
                    int index;
                    // The demangled name is read as prefix:count:template, and the prefix is
                    // discarded. Trace with values 5, 7 and 9 for p:1:a = ?, q:-1:b = ? and r:0:c
                    // = ?. The first opens a group. The second is joined by OR inside it and
                    // leaves depth at -1. The third first writes the pending closing parenthesis.
                    // The result is ((a = 5) OR (b = 7)) AND (c = 9).
                    newName = UbiString.Demangle(name);
                    index = newName.IndexOf(':');
                    newName = UbiString.SubString(newName, index + 1);
                    index = newName.IndexOf(':');
                    int startGroup  = UbiInteger.Parse(UbiString.SubString(newName, 0, index));
                    newName = UbiString.SubString(newName, index + 1);

                    // BOE - bug reports #661 (Prog: property Conditional false)
                    value = _getValue(script, prop, context);
                    if (value != null && prop.Domain == UbiInteger.Int64Domain)
                    {
                        // Int64 values get an L suffix appended to the formatted constant.
                        value += "L";
                    }
                    // EOE - bug reports #661

                    if (depth < 0)
                    {
                        filter += UbiString.RepeatChar(')', -depth);
                        allGroup += depth;
                        depth = 0;

                        if (allGroup < 0)
                        {
                            throw new UbiException("inconsistent filter nesting, check GroupControl settings: depth = " + allGroup);
                        }
                    }
                    // A condition is kept when it has a value or its template needs none. A
                    // skipped condition still adds its group count to depth, so its parentheses
                    // carry over to the next kept condition.
                    if ((value != null) || (newName.IndexOf('?') < 0))
                    {
                        if (filter.Length > 0)
                        {
                            filter += _getOp(allGroup);
                        }

                        depth += startGroup;
                        if (depth > 0)
                        {
                            filter += UbiString.RepeatChar('(', depth);
                            allGroup += depth;
                            depth = 0;
                        }
                        
                        newName = "(" + UbiString.Replace(newName, "?", value) + ")";
                        filter += newName;
                    }
                    else
                    {
                        depth += startGroup;
                    }

                }
            }
            // Every group opened must be closed by the end; otherwise the remaining balance is
            // reported.
            if ((allGroup + depth) != 0)
            {
                throw new UbiException("inconsistent filter nesting, check GroupControl settings: final balance = " + (allGroup + depth));
            }
            if (depth < 0)
            {
                filter += UbiString.RepeatChar(')', -depth);
            }
            // An empty filter yields null, while a missing script or property list yields an empty
            // string.
            if (filter.Length == 0)
            {
                return null;
            }
            return filter;
        }


    }

}
