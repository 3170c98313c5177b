using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Persistence of what the card web services answered for each import.
    /// </summary>
    public interface ITodosOsMovimentoDeCartaoHistorico
    {
        List<MovimentoDeCartaoHistorico> ObterPor(long movimentoId);
        void Incluir(List<MovimentoDeCartaoHistorico> historicos);
        void Remover(long movimentoId);
    }
}
