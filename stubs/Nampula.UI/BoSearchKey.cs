// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// How a combo's Select finds the entry: by its value or by its position.
    /// </summary>
    public enum BoSearchKey
    {
        psk_Index,
        psk_ByValue,
    }
}
