// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// What an edit field holds: text, a whole number or a decimal value.
    /// </summary>
    public enum BoDataType
    {
        Texto,
        Inteiro,
        Valor,
    }
}
