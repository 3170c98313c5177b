namespace MeldeVel.Dominio.Sbo.Impostos
{
    /// <summary>
    /// The sales tax codes of SAP; callers reach them through the selection list.
    /// </summary>
    public interface ITodosOsSboImpostoVenda
    {
    }
}
