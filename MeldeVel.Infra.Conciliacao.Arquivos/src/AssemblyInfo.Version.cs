using System.Reflection;

[assembly: AssemblyVersionAttribute("26.12.4.587")]
