namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public interface IServicoAprovacaoPagamento
    {
    }
}
