using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// The lines of a remittance, read and removed by remittance.
    /// </summary>
    public interface ITodasAsRemessaEExtratoLinha
    {
        List<RemessaEExtratoLinha> ObterPor(int remessaId);
        void Remover(int remessaId);
        void Incluir(List<RemessaEExtratoLinha> remessasLinhas);
    }
}
