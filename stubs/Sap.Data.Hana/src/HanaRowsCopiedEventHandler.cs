// Stand-in for Sap.Data.Hana.HanaRowsCopiedEventHandler, raised by HanaBulkCopy every NotifyAfter rows.
namespace Sap.Data.Hana
{
    public delegate void HanaRowsCopiedEventHandler(object sender, HanaRowsCopiedEventArgs e);
}
