namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros
{
    public interface IFiltraRetornoDeOrdemDePagamentoPorData : IFiltraRetornoDeOrdemDePagamento
    {
    }
}
