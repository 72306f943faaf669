using System.Runtime.CompilerServices;

// The tests build the helpers as PrintPreference does, through their internal constructors.
[assembly: InternalsVisibleTo("belnevia.Tests")]
