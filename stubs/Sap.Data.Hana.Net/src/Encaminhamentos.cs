// Stand-in for Sap.Data.Hana.Net.v10.0, the name linq2db 6.6.0 loads on .NET for SAP's HANA
// client: each type it looks up is forwarded to the one stand-in assembly (Sap.Data.Hana.v4.5).
using System.Runtime.CompilerServices;
using Sap.Data.Hana;

[assembly: TypeForwardedTo(typeof(HanaConnection))]
[assembly: TypeForwardedTo(typeof(HanaCommand))]
[assembly: TypeForwardedTo(typeof(HanaDataReader))]
[assembly: TypeForwardedTo(typeof(HanaParameter))]
[assembly: TypeForwardedTo(typeof(HanaTransaction))]
[assembly: TypeForwardedTo(typeof(HanaDbType))]
[assembly: TypeForwardedTo(typeof(HanaFactory))]
[assembly: TypeForwardedTo(typeof(HanaBulkCopy))]
[assembly: TypeForwardedTo(typeof(HanaBulkCopyOptions))]
[assembly: TypeForwardedTo(typeof(HanaBulkCopyColumnMapping))]
[assembly: TypeForwardedTo(typeof(HanaBulkCopyColumnMappingCollection))]
[assembly: TypeForwardedTo(typeof(HanaRowsCopiedEventHandler))]
[assembly: TypeForwardedTo(typeof(HanaRowsCopiedEventArgs))]
