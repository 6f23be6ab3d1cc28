using System.Runtime.CompilerServices;

// ButtonBar paints its text through the internal TextFormatter of this assembly.
[assembly: InternalsVisibleTo("Janus.Windows.ButtonBar")]
