using System.Runtime.CompilerServices;

// The designer's property page opens the grid's data source dialog through its internal members.
[assembly: InternalsVisibleTo("Janus.Web.GridEX.Designer")]
