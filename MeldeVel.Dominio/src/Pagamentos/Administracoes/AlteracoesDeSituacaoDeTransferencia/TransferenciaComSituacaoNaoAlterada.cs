/*
 * Immutable pair of a transfer id and a message, both set only through the constructor.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia
{
    public class TransferenciaComSituacaoNaoAlterada
    {
        public TransferenciaComSituacaoNaoAlterada(int id, string mensagem)
        {
            Id = id;
            Mensagem = mensagem;
        }

        public int Id { get; }
        public string Mensagem { get; }
    }
}
