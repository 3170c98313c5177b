// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// The kinds of menu entry, numbered as the SAP client's batch XML wants them.
    /// </summary>
    public enum BoMenuType
    {
        mt_STRING = 1,
        mt_POPUP = 2,
    }
}
