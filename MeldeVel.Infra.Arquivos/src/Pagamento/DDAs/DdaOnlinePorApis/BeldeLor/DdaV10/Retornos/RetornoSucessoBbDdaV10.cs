/*
 * One page of a DDA consultation: payer identification and person type, the due-date range, paging
 * data and the titles found. Dates stay as text and RetornoDdaOnlineBbV10 parses them as
 * dd.MM.yyyy.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BeldeLor.DdaV10.Retornos
{
    public class RetornoSucessoBbDdaV10
    {
        public string NumeroIdentificadorPagador { get; set; }
        public string CodigoTipoPessoaPagador { get; set; }
        public string IndicadorContinuidade { get; set; }
        public string DataVencimentoInicial { get; set; }
        public string DataVencimentoIFinal { get; set; }
        public int CodigoEstadoObrigacao { get; set; }
        /// <summary>
        /// Zero, or an empty page, ends paging in RetornoDdaOnlineBbV10. Any other value becomes
        /// the cursor for the next request.
        /// </summary>
        public int NumeroProximoRegistro { get; set; }
        public int QuantidadeListaTitulo { get; set; }
        public List<TituloRetornoDda> ListaTitulo { get; set; }
    }

    public  class TituloRetornoDda
    {
        /// <summary>
        /// Its first three characters are used as the beneficiary's bank code.
        /// </summary>
        public string CodigoBarrasObrigacao { get; set; }
        public string DataVencimentoObrigacao { get; set; }
        public decimal ValorObrigacao { get; set; }
        public string CodigoDocumentoObrigacao { get; set; }
        public string NumeroIdentificadorBeneficiario { get; set; }
        public string CodigoTipoPessoaBeneficiario { get; set; }
        public string NomeBeneficiario { get; set; }
        public string NumeroIdentificadorSacadorAvalista { get; set; }
        public string CodigoTipoPessoaSacadorAvalista { get; set; }
        public string NomeSacadorAvalista { get; set; }
        public string DataRegistroObrigacao { get; set; }
    }
}
