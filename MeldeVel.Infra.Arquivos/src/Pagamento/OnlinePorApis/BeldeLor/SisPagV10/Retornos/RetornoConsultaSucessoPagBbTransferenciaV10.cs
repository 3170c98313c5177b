/*
 * Models a successful query response for a transfer payment, covering both ordinary transfers and
 * Pix. It holds header fields, two alternative name sets for the debit account and card range, a
 * count of Pix occurrences, and lists of transfer items, Pix items and refunds. listaPagamentos
 * and listaPix hold the same item type. The listaPagamentos getter prefers its own list when it
 * has entries and otherwise falls back to listaPix, so one read serves either kind of response.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoConsultaSucessoPagBbTransferenciaV10
    {
        /// <summary>
        /// _listPagamentos holds only what was assigned through the listaPagamentos setter. The
        /// getter may return listaPix instead, so the field and the property can differ.
        /// </summary>
        private List<PagamentoTransferencia> _listPagamentos;

        /// <summary>
        /// listaPix is not initialised. If listaPagamentos ends up empty and listaPix is absent,
        /// reading listaPagamentos returns the stored list.
        /// </summary>
        public RetornoConsultaSucessoPagBbTransferenciaV10()
        {
            listaPagamentos = new List<PagamentoTransferencia>();
            listaDevolucao = new List<DevolucaoSisPagV10>();
        }

        public string id { get; set; }
        public string estadoPagamento { get; set; }
        public string tipoCredito { get; set; }
        public string agenciaDebito { get; set; }
        public string contaCorrenteDebito { get; set; }
        public string digitoVerificadorContaCorrente { get; set; }
        public string inicioCartaoCredito { get; set; }
        public string fimCartaoCredito { get; set; }
        public string dataPagamento { get; set; }
        public decimal valorPagamento { get; set; }
        public string documentoDebito { get; set; }
        public string codigoAutenticacaoPagamento { get; set; }
        public string numeroDepositoJudicial { get; set; }
        public string codigoFinalidadeDOC { get; set; }
        public string codigoFinalidadeTED { get; set; }
        /// <summary>
        /// contaDebito, digitoContaDebito and the numeroCartao pair sit alongside
        /// contaCorrenteDebito and the cartao pair. Nothing here links them, so each set is filled
        /// only from its own source fields.
        /// </summary>
        public string contaDebito { get; set; }
        public string digitoContaDebito { get; set; }
        public string numeroCartaoInicio { get; set; }
        public string numeroCartaoFim { get; set; }
        public string requisicaoPagamento { get; set; }
        public string arquivoPagamento { get; set; }
        public string numeroDocumentoDebito { get; set; }
        public string descricaoPagamento { get; set; }
        public string autenticacaoPagamento { get; set; }
        /// <summary>
        /// quantidadeOcorrenciaPix is a string and is not checked against the size of listaPix.
        /// </summary>
        public string quantidadeOcorrenciaPix { get; set; }

        /// <summary>
        /// If the stored list is null or empty and listaPix is present, listaPix is returned
        /// instead. For example, when listaPagamentos is [] and listaPix holds 2 items, the getter
        /// yields those 2 items.
        /// Callers that add to the returned list may therefore be modifying listaPix.
        /// </summary>
        public List<PagamentoTransferencia> listaPagamentos
        {
            // The null test must come before the System.Linq Any() call, since Any on a null list
            // throws. If the stored list and listaPix are both null, the getter returns null.
            get => _listPagamentos != null && _listPagamentos.Any()
                ? _listPagamentos
                : listaPix ?? _listPagamentos;
            set => _listPagamentos = value;
        }

        public List<DevolucaoSisPagV10> listaDevolucao { get; set; }
        public List<PagamentoTransferencia> listaPix { get; set; }
        public string JsonRetorno { get; set; }
    }

    public class PagamentoTransferencia
    {
        public string numeroCOMPE { get; set; }
        public string numeroISPB { get; set; }
        public string agenciaCredito { get; set; }
        public string contaCorrenteCredito { get; set; }
        public string digitoVerificadorContaCorrente { get; set; }
        public string numeroContaCredito { get; set; }
        public string tipoBeneficiario { get; set; }
        public string nomeBeneficiario { get; set; }
        public string documentoCredito { get; set; }
        public string texto { get; set; }
        public string numeroContaPagamentoCredito { get; set; }
        /// <summary>
        /// The Pix-specific fields (account type, identification form, phone, email, random key,
        /// Pix text) share one type with the transfer fields. An item from either list therefore
        /// leaves the other kind's fields null.
        /// </summary>
        public string descricaoPagamentoInstantaneo { get; set; }
        public string tipoConta { get; set; }
        public string formaIdentificacao { get; set; }
        public string dddTelefone { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
        public string identificacaoAleatoria { get; set; }
        public string textoPix { get; set; }
    }
}
