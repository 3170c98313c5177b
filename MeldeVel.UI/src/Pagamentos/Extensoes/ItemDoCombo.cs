
namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// One entry of a combo filled from a list: the code kept, the description shown and the object
    /// it came from.
    /// </summary>
    public class ItemDoCombo
    {
        public ItemDoCombo(object codigo, string descricao, object item)
        {
            Codigo = codigo;
            Descricao = descricao;
            Item = item;
        }

        public object Codigo { get; }
        public string Descricao { get; }
        public object Item { get; }

        public override string ToString() => Descricao;
    }
}
