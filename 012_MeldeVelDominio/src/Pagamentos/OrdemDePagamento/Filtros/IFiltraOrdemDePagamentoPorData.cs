namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros
{
    public interface IFiltraOrdemDePagamentoPorData : IFiltraOrdemDePagamento
    {
    }
}
