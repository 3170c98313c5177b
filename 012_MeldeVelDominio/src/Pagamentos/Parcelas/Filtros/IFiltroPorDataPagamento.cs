namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public interface IFiltroPorDataPagamento : IFiltroDaParcela
    {
    }
}
