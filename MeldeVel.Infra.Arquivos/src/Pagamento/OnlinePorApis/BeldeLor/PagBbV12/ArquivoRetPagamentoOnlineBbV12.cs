/*
 * Turns the launch state text from the payment API into a SituacaoDaOcorrenciaEnum value and a
 * Portuguese description. Every lookup first passes the text through Normalizar, so case and
 * surrounding spaces do not matter. Both tables use the same twelve keys. TokenPagBbV12 holds the
 * fields of an OAuth token reply.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12.Retornos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12
{
    public class TabelaEstadoLancamentoPagBbV12
    {
        /// <summary>
        /// An unknown or null state gives Nenhuma. For example, " pago " normalizes to "PAGO" and
        /// yields Liquidado.
        /// </summary>
        public SituacaoDaOcorrenciaEnum ObterSituacaoPor(string estadoLancamento)
        {
            var estado = Normalizar(estadoLancamento);
            return ObterSituacoes().TryGetValue(estado, out int situacao) ?
                (SituacaoDaOcorrenciaEnum)situacao :
                SituacaoDaOcorrenciaEnum.Nenhuma;
        } 
        /// <summary>
        /// The fallback message quotes the text as it was received, not its normalized form.
        /// </summary>
        public string ObterDescricaoPor(string estadoLancamento)
        {
            var estado = Normalizar(estadoLancamento);
            return ObterDescricoes().TryGetValue(estado, out string descricao) ?
                descricao :
                $"Estado do lançamento não mapeado [{estadoLancamento}]";
        }
        public bool EstadoConhecido(string estadoLancamento) =>
            ObterSituacoes().Keys.Contains(Normalizar(estadoLancamento));

        /// <summary>
        /// Null becomes an empty string, which matches no key. The keys are written in this form,
        /// upper case and without accents, and a key written any other way never matches.
        /// </summary>
        public string Normalizar(string estadoLancamento) =>
            (estadoLancamento ?? string.Empty)
            .RemoverAcentos()
            .Trim().ToUpper();

        /// <summary>
        /// Both tables are rebuilt on every call. Values are stored as int and cast back in
        /// ObterSituacaoPor. Five in-progress states map to Agendado, and both Pix return states
        /// map to Estorno.
        /// </summary>
        Dictionary<string, int> ObterSituacoes() => new Dictionary<string, int>
        {
            ["PROCESSANDO"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
            ["AGUARDANDO SALDO"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
            ["AGUARDANDO BANCO RECEBEDOR"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
            ["AGENDADO"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
            ["LIBERADO"] = SituacaoDaOcorrenciaEnum.Agendado.To<int>(),
            ["AGUARDANDO LIBERACAO DO LOTE"] = SituacaoDaOcorrenciaEnum.AguardandoLiberacao.To<int>(),
            ["PAGO"] = SituacaoDaOcorrenciaEnum.Liquidado.To<int>(),
            ["REJEITADO"] = SituacaoDaOcorrenciaEnum.Rejeitado.To<int>(),
            ["CANCELADO"] = SituacaoDaOcorrenciaEnum.Cancelado.To<int>(),
            ["LOTE CANCELADO"] = SituacaoDaOcorrenciaEnum.Cancelado.To<int>(),
            ["PIX DEVOLVIDO TOTAL"] = SituacaoDaOcorrenciaEnum.Estorno.To<int>(),
            ["PIX DEVOLVIDO PARCIAL"] = SituacaoDaOcorrenciaEnum.Estorno.To<int>()
        };

        /// <summary>
        /// Must keep the same keys as ObterSituacoes. Otherwise EstadoConhecido can report true for
        /// a state whose description falls back to the unmapped message.
        /// </summary>
        Dictionary<string, string> ObterDescricoes() => new Dictionary<string, string>()
        {
            ["PROCESSANDO"] = "Lançamento em processamento pelo banco",
            ["AGUARDANDO SALDO"] = "Lançamento aguardando saldo na conta de débito",
            ["AGUARDANDO BANCO RECEBEDOR"] = "Lançamento aguardando confirmação do banco recebedor",
            ["AGENDADO"] = "Lançamento agendado para a data de pagamento",
            ["LIBERADO"] = "Lançamento liberado pelo cliente",
            ["AGUARDANDO LIBERACAO DO LOTE"] = "Lançamento aguardando a liberação do lote",
            ["PAGO"] = "Pagamento efetuado",
            ["REJEITADO"] = "Lançamento rejeitado pelo banco",
            ["CANCELADO"] = "Lançamento cancelado antes da efetivação",
            ["LOTE CANCELADO"] = "Lançamento cancelado com o cancelamento do lote",
            ["PIX DEVOLVIDO TOTAL"] = "Pix devolvido integralmente pelo recebedor",
            ["PIX DEVOLVIDO PARCIAL"] = "Pix devolvido parcialmente pelo recebedor"
        };
    }

    public class TokenPagBbV12
    {   
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}
