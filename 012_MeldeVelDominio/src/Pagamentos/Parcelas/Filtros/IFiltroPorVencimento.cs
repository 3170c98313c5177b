namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public interface IFiltroPorVencimento : IFiltroDaParcela
    {
    }
}
