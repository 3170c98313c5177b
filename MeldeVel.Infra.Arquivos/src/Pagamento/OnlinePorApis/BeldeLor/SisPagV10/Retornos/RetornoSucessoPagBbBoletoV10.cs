/*
 * Models a successful boleto payment submission: a request number and state, totals for all
 * entries and for valid entries, and the list of submitted entries, each with its own error list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoSucessoPagBbBoletoV10
    {
        public int numeroRequisicao { get; set; }
        public int estadoRequisicao { get; set; }
        public int quantidadeLancamentos { get; set; }
        public decimal valorLancamentos { get; set; }
        public int quantidadeLancamentosValidos { get; set; }
        public decimal valorLancamentosValidos { get; set; }
        /// <summary>
        /// lancamentos has no default, so it is null when the source omits it.
        /// </summary>
        public List<LancamentoBoleto> lancamentos { get; set; }
    }

    public class LancamentoBoleto
    {
        /// <summary>
        /// Each entry's erros starts empty, so it can be read without a null check when no errors
        /// are returned.
        /// </summary>
        public LancamentoBoleto()
        {
            erros = new List<string>();
        }

        public string codigoIdentificadorPagamento { get; set; }
        public string numeroDocumentoDebito { get; set; }
        public string numeroCodigoBarras { get; set; }
        public string dataPagamento { get; set; }
        /// <summary>
        /// Entry amounts and dates are strings, unlike the decimal totals in the header, so
        /// comparing them needs parsing by the caller.
        /// </summary>
        public string valorPagamento { get; set; }
        public string descricaoPagamento { get; set; }
        public string codigoSeuDocumento { get; set; }
        public string codigoNossoDocumento { get; set; }
        public string valorNominal { get; set; }
        public string valorDesconto { get; set; }
        public string valorMoraMulta { get; set; }
        public string codigoTipoPagador { get; set; }
        public string documentoPagador { get; set; }
        public string nomePagador { get; set; }
        public string codigoTipoBeneficiario { get; set; }
        public string documentoBeneficiario { get; set; }
        public string nomeBeneficiario { get; set; }
        public string codigoTipoAvalista { get; set; }
        public string documentoAvalista { get; set; }
        public string nomeAvalista { get; set; }
        public string indicadorAceite { get; set; }
        public List<string> erros { get; set; }
    }
}
