/*
 * Translates the state text returned by the payment API into an internal situation code and into a
 * description in Portuguese. Both public lookups upper-case the given code and scan a dictionary
 * rebuilt on every call, so they need no setup and share no state.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10
{
    public class TabelaOcorrenciasPagamentoOnlineBbV10
    {
        /// <summary>
        /// Example: "pago" becomes "PAGO" and yields the pair ("PAGO", Liquidado as int). An
        /// unknown code yields the default pair, with a null Key and a Value of 0. A null code
        /// throws on ToUpper, which uses the current culture.
        /// </summary>
        public KeyValuePair<string, int> ObterSituacaoDasOcorrenciaPor(string codigoOcorrencia)
        {
            return ObterSituacaoDasOcorrencias().FirstOrDefault(c => c.Key == codigoOcorrencia.ToUpper());
        }

        private Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // Several states share a situation: AGENDADO, CONSISTENTE, DEBITADO, PENDENTE and
            // PROCESSADO all map to Agendado, DEVOLVIDO and INCONSISTENTE to Estorno, and
            // REJEITADO, VENCIDO and BLOQUEADO to Rejeitado.
            var situacaoOcorrencia = new Dictionary<string, int>
            {
                {"AGENDADO", SituacaoDaOcorrenciaEnum.Agendado.To<int>()},
                {"CANCELADO", SituacaoDaOcorrenciaEnum.Cancelado.To<int>()},
                {"CONSISTENTE", SituacaoDaOcorrenciaEnum.Agendado.To<int>()},
                {"DEVOLVIDO", SituacaoDaOcorrenciaEnum.Estorno.To<int>()},
                {"INCONSISTENTE", SituacaoDaOcorrenciaEnum.Estorno.To<int>()},
                {"PAGO", SituacaoDaOcorrenciaEnum.Liquidado.To<int>()},
                {"DEBITADO", SituacaoDaOcorrenciaEnum.Agendado.To<int>()},
                {"PENDENTE", SituacaoDaOcorrenciaEnum.Agendado.To<int>()},
                {"REJEITADO", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>()},
                {"VENCIDO", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>()},
                {"BLOQUEADO", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>()},
                {"PROCESSADO", SituacaoDaOcorrenciaEnum.Agendado.To<int>()}
            };
            return situacaoOcorrencia;
        }

        /// <summary>
        /// An unknown code returns the default pair, with a null Key and a null Value. DEBITADO has
        /// a situation in the other table but no entry here, so it also returns that default.
        /// </summary>
        public KeyValuePair<string, string> ObterOcorrenciaPor(string codigoOcorrencia)
        {
            return ObterOcorrencias().FirstOrDefault(c => c.Key == codigoOcorrencia.ToUpper());
        }

        private Dictionary<string, string> ObterOcorrencias()
        {
            // Keys must stay upper-case, since lookups compare them with == against the
            // upper-cased input.
            var ocorrencias = new Dictionary<string, string>
            {
                {"AGENDADO", "Pagamento aguardando a data para efetivação do crédito"},
                {"CANCELADO", "Pagamento cancelado pelo Cliente Conveniado antes da data do crédito"},
                {"CONSISTENTE", "Dados recebidos pelo Banco sem ocorrências quanto ao formato. Aguardando validação dos dados para liberação/efetivação dos pagamentos"},
                {"DEVOLVIDO", "Pagamento efetuado e posteriormente recusado pelo recebedor. O valor é devolvida para a Conta corrente onde ocorreu o débito da requisição"},
                {"INCONSISTENTE", "Pagamento efetuado e posteriormente recusado pelo recebedor. O valor é devolvida para a Conta corrente onde ocorreu o débito da requisição"},
                {"PAGO", "Pagamento efetuado"},
                {"PENDENTE", "Falta autorização para o débito do pagamento na conta do cliente conveniado"},
                {"REJEITADO", "Dados do pagamento não passaram na validações físicas e/ou lógicas. Ex: agência e conta não existem, conta não pertence ao CPF informado"},
                {"VENCIDO", "Pagamento não efetuado na data indicada por falta de saldo ou falta de autorização para débito do pagamento na conta do cliente conveniado"},
                {"BLOQUEADO", "Pagamento bloqueado."},
                {"PROCESSADO", "Pagamento processado."}
            };
            return ocorrencias;
        }
    }
}
