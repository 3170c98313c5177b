/*
 * Json.NET shapes for a successful statement response. The root can hold three sections, and the
 * processor reads entries from the latest-entries lists and from the period statement, turning
 * each Lancamento into a transaction. Every numeric and date value arrives as a string and the
 * processor converts it, so a value that is badly formatted fails there and not while
 * deserializing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10.Retorno
{
    /// <summary>
    /// A section is null when its key is missing from the JSON, which is why the processor checks
    /// extratoUltimosLancamentos and extratoPorPeriodo for null before it reads them.
    /// </summary>
    public class RetornoSucessoBancoBradescoExtratoV1
    {
        public ExtratoUltimosLancamentos extratoUltimosLancamentos { get; set; }
        public ExtratoLancamentosFuturos extratoLancamentosFuturos { get; set; }
        public ExtratoPorPeriodo extratoPorPeriodo { get; set; }
    }

    #region ULTIMOS LANCAMENTOS
    public class ExtratoUltimosLancamentos
    {
        public string codigoRetorno { get; set; }
        public string mensagem { get; set; }
        public string identificacaoCliente { get; set; }
        public string razaoConta { get; set; }
        public string numeroConta { get; set; }
        public string digitoConta { get; set; }
        public string nomeCliente { get; set; }
        public string quantidadeLancamentos { get; set; }
        public string statusContaCorrente { get; set; }
        public string statusContaPoupanca { get; set; }
        public string identificadorTipoConta { get; set; }
        public string statusCoberturaAutomatica { get; set; }
        public string contaPoupancaFacil { get; set; }
        public string dataUltimaAtualizacao { get; set; }
        public string identificadorModalidadeConta { get; set; }
        public string dataProximoPagamentoInss { get; set; }
        public string dataVencimentoCartaoInss { get; set; }
        public string statusCartaoInss { get; set; }
        public ListaLancamentos listaLancamentos { get; set; }
    }

    /// <summary>
    /// The JSON keys for these lists contain spaces, so JsonProperty has to map them. Without the
    /// attributes these lists would stay null after deserializing.
    /// </summary>
    public class ListaLancamentos
    {
        [JsonProperty("Saldo Anterior")]
        public List<Lancamento> saldoAnterior { get; set; }

        [JsonProperty("Ultimos Lancamentos")]
        public List<Lancamento> ultimosLancamentos { get; set; }

        [JsonProperty("Lancamentos Dia")]
        public List<Lancamento> lancamentosDia { get; set; }
    }
    #endregion

    #region LANCAMENTOS FUTUROS
    public class ExtratoLancamentosFuturos
    {
        public string codigoRetorno { get; set; }
        public string mensagem { get; set; }
        public string quantidadeLancamentos { get; set; }
        public ListaLancamentosFuturos listaLancamentos { get; set; }
    }

    public class ListaLancamentosFuturos
    {
        public List<Lancamento> lancamentosFuturos { get; set; }
    }
    #endregion

    #region EXTRATO POR PERIODO
    /// <summary>
    /// The processor skips entries in lstLancamentoMensal whose codigoLancamento is empty or made
    /// only of zeros.
    /// </summary>
    public class ExtratoPorPeriodo
    {
        public string codigoRetorno { get; set; }
        public string mensagem { get; set; }
        public string identificaoCliente { get; set; }
        public string razaoConta { get; set; }
        public string numeroConta { get; set; }
        public string digitoConta { get; set; }
        public string nomeCliente { get; set; }
        public string quantidadeLancamentos { get; set; }
        public List<Lancamento> lstLancamentoMensal { get; set; }
    }
    #endregion

    /// <summary>
    /// The processor converts these fields as follows: dataLancamento is parsed as dd/MM/yyyy,
    /// valorLancamento becomes a decimal, numeroDocumento is cut to 50 characters, and
    /// codigoLancamento has its leading zeros trimmed before the category lookup.
    /// </summary>
    public class Lancamento
    {
        public string sinalSaldo { get; set; }
        public string valorLancamento { get; set; }
        public string segundaLinhaLancamento { get; set; }
        /// <summary>
        /// "-" marks a debit and an empty or null value means not informed. Any other value, such
        /// as "+", is treated as a credit.
        /// </summary>
        public string sinalLancamento { get; set; }
        public string identificacaoSubCodigo { get; set; }
        public string codigoLancamento { get; set; }
        public string descritivoLancamentoAbreviado { get; set; }
        public string numeroDocumento { get; set; }
        public string valorSaldoAposLancamento { get; set; }
        public string dataLancamento { get; set; }
        /// <summary>
        /// This text becomes both the Historico and the Ocorrencia of the mapped transaction.
        /// </summary>
        public string descritivoLancamentoCompleto { get; set; }
        public string tipoLancamento { get; set; }
    }
}
