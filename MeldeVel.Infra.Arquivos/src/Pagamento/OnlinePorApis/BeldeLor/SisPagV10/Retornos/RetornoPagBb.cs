/*
 * Shapes for the JSON replies of guide payments by barcode, payment release, and transfer batches.
 * Property names are lowercase so they bind to the JSON keys by name.
 * RetornoSucessoPagBbTransferenciaV10 reads its transfers from either of two keys, so replies
 * using either one are handled the same way. Transferencia combines account-based transfer fields
 * and Pix key fields in one shape, and each reply fills only those it uses.
 */
using FileHelpers;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    #region Pagamentos de guias
    public class LancamentoGuiasCodigoDeBarras
    {
        /// <summary>
        /// erros starts as an empty list, so callers can iterate it without a null check unless the
        /// deserializer assigns null.
        /// </summary>
        public LancamentoGuiasCodigoDeBarras() => erros = new List<string>();

        public string codigoIdentificadorPagamento { get; set; }
        public string nomeBeneficiario { get; set; }
        public string codigoBarras { get; set; }
        /// <summary>
        /// Dates and amounts stay as the received text; nothing here parses them.
        /// </summary>
        public string dataPagamento { get; set; }
        public string valorPagamento { get; set; }
        public string numeroDocumentoDebito { get; set; }
        public string codigoSeuDocumento { get; set; }
        public string descricaoPagamento { get; set; }
        public string indicadorAceite { get; set; }
        public List<string> erros { get; set; }
    }
    #endregion

    public class RetornoSucessoPagBbLiberarPagamento
    {
        public string mensagemRetorno { get; set; }
    }

    class RetornoSucessoPagBbTransferenciaV10
    {
        /// <summary>
        /// Totals appear twice: once for all submitted transfers and once for those counted as
        /// valid.
        /// </summary>
        public int estadoRequisicao { get; set; }
        public int quantidadeTransferencias { get; set; }
        public decimal valorTransferencias { get; set; }
        public int quantidadeTransferenciasValidas { get; set; }
        public decimal valorTransferenciasValidas { get; set; }

        private List<Transferencia> _listTransf;
        public List<Transferencia> transferencias
        {
            get
            {
                // Falls back when its own list is null or empty. A reply with three items under
                // listaTransferencias and none under transferencias returns those three, while a
                // non-empty transferencias always takes precedence.
                return _listTransf != null && _listTransf.Any() ? _listTransf : listaTransferencias;
            }
            set
            {
                _listTransf = value;
            }
        }
        public List<Transferencia> listaTransferencias { get; set; }
    }
    
    class Transferencia
    {
        public string identificadorTransferencia { get; set; }
        public string numeroCOMPE { get; set; }
        public string numeroISPB { get; set; }
        public string agenciaCredito { get; set; }
        public string contaCorrenteCredito { get; set; }
        public string digitoVerificadorContaCorrente { get; set; }
        public string contaPagamentoCredito { get; set; }
        public string cnpjBeneficiario { get; set; }
        public string dataTransferencia { get; set; }
        public double valorTransferencia { get; set; }
        public string documentoDebito { get; set; }
        public string documentoCredito { get; set; }
        public string tipoCredito { get; set; }
        public string codigoFinalidadeDOC { get; set; }
        public string codigoFinalidadeTED { get; set; }
        public string numeroDepositoJudicial { get; set; }
        public string descricaoTransferencia { get; set; }
        public string indicadorAceite { get; set; }
        /// <summary>
        /// identificadorPagamento, data and valor sit alongside identificadorTransferencia,
        /// dataTransferencia and valorTransferencia with no fallback between them, so readers must
        /// check whichever set the reply filled.
        /// </summary>
        public string identificadorPagamento { get; set; }
        public string data { get; set; }
        public double valor { get; set; }
        public string descricaoPagamento { get; set; }
        public string descricaoPagamentoInstantaneo { get; set; }
        /// <summary>
        /// formaIdentificacao and the following contact, document and random-key fields describe
        /// the Pix key of the recipient.
        /// </summary>
        public string formaIdentificacao { get; set; }
        public string dddTelefone { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
        public string cpf { get; set; }
        public string cnpj { get; set; }
        public string identificacaoAleatoria { get; set; }
        public string tipoConta { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string digitoVerificadorConta { get; set; }
        public string contaPagamento { get; set; }
        public string indicadorMovimentoAceito { get; set; }
        /// <summary>
        /// Unlike LancamentoGuiasCodigoDeBarras, erros is not initialised here and stays null when
        /// the reply omits it.
        /// </summary>
        public List<string> erros { get; set; }
    }
}
