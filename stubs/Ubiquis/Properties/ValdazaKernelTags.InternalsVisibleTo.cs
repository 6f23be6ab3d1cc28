// Stand-in assembly attribute: the tag package and its server override this framework's protected internal members
// (UbiExpression.GetValue/SetValue) as protected internal, which C# allows across assemblies only with this grant.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Valdaza.Kernel.Tags")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ValdazaServer")]
