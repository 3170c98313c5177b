/*
 * Persists the lines of an import. Reading, status change and removal act on all lines of one
 * import, keyed by its id, while insert and update take explicit lists of lines.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Persistence of the lines of the imported card statements.
    /// </summary>
    public interface ITodasImportacaoDeMovimentoDeCartaoLinha
    {
        List<ImportacaoDeMovimentoDeCartaoLinha> ObterPorMovimento(int importacaoId);
        void Incluir(List<ImportacaoDeMovimentoDeCartaoLinha> linhas);
        void Atualizar(List<ImportacaoDeMovimentoDeCartaoLinha> linhas);
        /// <summary>
        /// Takes the import id and not line ids, so every line of that import gets the same status.
        /// </summary>
        void AtualizarStatusPara(int importacaoId, StatusDoMovimentoDeCartaoEnum status);
        void Remover(int importacaoId);
    }
}
