// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    public enum BoStatusBarMessageType
    {
        smt_Warning = 1,
        smt_Error = 2,
        smt_Success = 3,
    }
}
