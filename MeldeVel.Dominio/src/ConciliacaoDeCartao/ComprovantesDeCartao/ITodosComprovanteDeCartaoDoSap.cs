using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao
{
    /// <summary>
    /// Read access to card receipts as seen in the ERP.
    /// </summary>
    public interface ITodosComprovanteDeCartaoDoSap
    {
        ComprovanteDeCartaoSap ObterPor(int id);
        /// <summary>
        /// Applies every filter passed in.
        /// </summary>
        List<ComprovanteDeCartaoSap> ObterPor(params IFiltroComprovanteDeCartao[] filtros);

        /// <summary>
        /// Returns the receipts of one receivable id.
        /// </summary>
        List<ComprovanteDeCartaoSap> ObterPorContasAReceber(int contaReceberId);

        /// <summary>
        /// Returns the receipts whose ids are in the list.
        /// </summary>
        List<ComprovanteDeCartaoSap> ObterPorComprovantesIds(List<int> comprovantesIds);

        /// <summary>
        /// Este método faz o join com as tabelas OINV e ORIN para verificar o status de cancelado.
        /// </summary>
        /// <remarks>
        /// Regras para verificar o status de cancelamento:
        ///     Para contas a receber:
        ///     1. Verifique se a nota fiscal (OINV) está cancelada.
        ///     2. Verifique se existe uma nota de crédito (ORIN) para a nota fiscal (OINV).
        ///     3. Verifique se a nota de crédito (ORIN) está cancelada. (case "C" then "S")
        /// </remarks>
        List<ComprovanteDeCartaoSap> ObterTodas();

    }
}
