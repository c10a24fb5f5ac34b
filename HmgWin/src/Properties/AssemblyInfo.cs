using System.Reflection;
using System.Runtime.InteropServices;

// The product name is the main window's caption; the major and minor product version are the
// version the update check compares.
[assembly: AssemblyTitle("HmgWin")]
[assembly: AssemblyProduct("HmgWin")]
[assembly: AssemblyCompany("MelriNo")]
[assembly: AssemblyCopyright("Copyright © MelriNo")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("4.2.0.0")]
[assembly: AssemblyFileVersion("4.2.0.0")]
