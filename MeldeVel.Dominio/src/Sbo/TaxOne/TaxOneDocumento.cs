/*
 * Holds everything about one fiscal document as plain values. It groups batch and document
 * identifiers, status and flags, then NFS-e data for the provider (Prestador), the taker
 * (Tomador), the service and its taxes. No field is derived from another, so related fields must
 * be set together. TaxOneDocumentoStatus wraps the status enum in the shared enumerator base.
 */
using System;

namespace MeldeVel.Dominio.Sbo.TaxOne
{
    /// <summary>
    /// Classe contendo as informações da NF-e gerada
    /// </summary>
    public class TaxOneDocumento
    {
        public long LoteId { get; set; }

        /// <summary>
        /// Int64 and long are the same type, so LoteId and LoteIdModificado share one range, and
        /// neither is computed from the other.
        /// </summary>
        public Int64 LoteIdModificado { get; set; }

        public int EmpresaId { get; set; }

        public int TipoDocumento { get; set; }

        public int DocumentoId { get; set; }

        public DateTime DataCriacao { get; set; }

        public string ChaveNfe { get; set; }

        public int StatusId { get; set; }

        public bool EhManual { get; set; }

        public string SerialNfSe { get; set; }

        /// <summary>
        /// Nullable, so this has three states: true, false, and null when never set.
        /// </summary>
        public bool? EhCancelada { get; set; }

        public int CodigoCancelamento { get; set; }

        public bool EhArquivoTexto { get; set; }

        public int NaturezaDaOperacao { get; set; }

        /// <summary>
        /// CodigoIbgePrestador and IbgePrestador are independent ints, so setting one leaves the
        /// other at 0.
        /// </summary>
        public int CodigoIbgePrestador { get; set; }

        public int NumeroRps { get; set; }

        public long LoteDeEnvio { get; set; }

        public long NfseASerSubstituida { get; set; }

        public int NumeroTransmissao { get; set; }

        public bool EhSubstituicao { get; set; }

        public string EnderecoPrestacao { get; set; }

        /// <summary>
        /// This and the other nullable fields read as null when unset. The remaining numeric fields
        /// default to 0, and DataCriacao defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? DataDeEmissao { get; set; }

        public DateTime? DataDeAutorizacao { get; set; }

        public long? NumeroLoteCustomizado { get; set; }

        public long? SequencialLoteCustomizado { get; set; }

        public string CnpjPrestador { get; set; }

        public string InscricaoMunicipalPrestador { get; set; }

        public string RazaoSocialPrestador { get; set; }

        public string EnderecoPrestador { get; set; }

        public string MunicipioPrestador { get; set; }

        public string UfPrestador { get; set; }

        public int IbgePrestador { get; set; }

        public string CepPrestador { get; set; }

        public string TelefonePrestador { get; set; }

        public string CpfCnpjTomador { get; set; }

        public string InscricaoMunicipalTomador { get; set; }

        public string RazaoSocialTomador { get; set; }

        public string LogradouroTomador { get; set; }

        public string NumeroEnderecoTomador { get; set; }

        public string BairroTomador { get; set; }

        public string CidadeTomador { get; set; }

        public string UfTomador { get; set; }

        public int IbgeTomador { get; set; }

        public string CepTomador { get; set; }

        public string TelefoneTomador { get; set; }

        public string EmailTomador { get; set; }

        public string ItemListaServico { get; set; }

        public string Discriminacao { get; set; }

        /// <summary>
        /// Amounts are decimal, so they are exact in base ten. ValorLiquido, ValorIss and the rest
        /// are stored values, not computed from one another.
        /// </summary>
        public decimal ValorPis { get; set; }

        public decimal ValorCofins { get; set; }

        public decimal ValorIr { get; set; }

        public decimal ValorInss { get; set; }

        public decimal ValorCsll { get; set; }

        public decimal ValorDeducoes { get; set; }

        public decimal ValorDescontoIncondicionado { get; set; }

        public decimal ValorDescontoCondicionado { get; set; }

        public decimal ValorOutrasRetencoes { get; set; }

        public decimal ValorServico { get; set; }

        public decimal ValorLiquido { get; set; }

        public decimal ValorAliquotaIss { get; set; }

        public decimal ValorIss { get; set; }

        public decimal IssRetido { get; set; }

        public decimal QtdServicos { get; set; }
    }

    public class TaxOneDocumentoStatus : Comum.Enumeradores.BaseParaEnumerador<TaxOneDocumentoStatusEnum>
    {
    }
}
