// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// What a combo shows of its valid values: the description, the value, or both.
    /// </summary>
    public enum eShowTextCombo
    {
        ShowDescription,
        ShowValue,
        Todos,
    }
}
