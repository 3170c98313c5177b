namespace MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia
{
    public interface IServicoDeAlteracaoDeSituacaoDeTransferencia
    {
    }
}
