/*
 * Declares approval and rejection of payment orders and of documents awaiting approval. Each call
 * acts on a whole list at once with the approving user's name, rejections also carry a reason, and
 * a filter selects the documents available for approval.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public interface IServicoAprovacaoPagamento
    {
        void AprovarOrdemPagamento(List<OrdemDePagamento.OrdemDePagamento> ordemDePagamentos, string usuarioAprovador);

        void ReprovarOrdemPagamento(List<OrdemDePagamento.OrdemDePagamento> ordemDePagamentos, string usuarioAprovador, string motivoReprovacao);

        List<DocumentoAprovacaoPagamento> ObterDisponiveisAprovacao(FiltroAprovacaoPagamento filtro);

        void AprovarDocumentos(List<DocumentoAprovacaoPagamento> documentos, string usuarioAprovador);

        void ReprovarDocumentos(List<DocumentoAprovacaoPagamento> documentos, string usuarioAprovador, string motivoReprovacao);
    }
}
