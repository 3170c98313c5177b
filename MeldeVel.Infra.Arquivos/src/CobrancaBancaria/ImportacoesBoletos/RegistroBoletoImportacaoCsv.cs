/*
 * Holds one line of the semicolon-separated slip import file as FileHelpers reads it. Columns map
 * to fields strictly by position, so the fields below must stay in the file's column order. Every
 * value type is nullable, so an empty column gives null instead of a default.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// One line of the slip import file: the fields of BoletoCobracaImportacao, in its order,
    /// separated by ";"; dates dd/MM/yyyy, amounts with a decimal comma, flags 1/0; an empty
    /// field leaves its value empty.
    /// </summary>
    [DelimitedRecord(";")]
    public class RegistroBoletoImportacaoCsv
    {
        /// <summary>
        /// First column. A text value containing a semicolon would split into two columns and shift
        /// every later field.
        /// </summary>
        public string NossoNumero;
        /// <summary>
        /// Integers are nullable, so an empty column becomes null rather than zero, which keeps
        /// "not given" apart from a real 0.
        /// </summary>
        public int? Status;
        public int? Situacao;
        public int? DocOrigem;
        public string CodigoParceiro;
        public int? ContratoBancario;
        public int? CodigoEmpresa;
        public string CodigoMeioPagamento;
        /// <summary>
        /// Dates must be two-digit day, two-digit month and four-digit year separated by slashes;
        /// any other shape fails conversion for that line.
        /// </summary>
        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")] public DateTime? VencimentoBoleto;
        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")] public DateTime? DataDocumentoOrigem;
        public int? CodigoParcela;
        /// <summary>
        /// Decimal columns use a comma as the decimal separator, so "1234,56" reads as 1234.56.
        /// </summary>
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? ValorParcela;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? ValorCorrecao;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? JurosContratual;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? JurosMoraContrato;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? MultaContratual;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? ValorAbatimento;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? ValorDesconto;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? MultaAtraso;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? JurosMoraAtraso;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? OutrasTaxas;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? ValorDocumento;
        public string LinhaDigitavel;
        public string SerialNF;
        public string NumControle;
        public int? TipoDocumento;
        public int? ModalidadeCobranca;
        public string Observacoes;
        public int? CodigoContaReceber;
        /// <summary>
        /// Flags read "1" as true and "0" as false; an empty column gives null.
        /// </summary>
        [FieldConverter(ConverterKind.Boolean, "1", "0")] public bool? SituacaoManual;
        [FieldConverter(ConverterKind.Boolean, "1", "0")] public bool? ParcelasAgrupadas;
        public int? NumImpressao;
        public int? NumEmailsEnviados;
        public string MoedaBoleto;
        [FieldConverter(ConverterKind.Boolean, "1", "0")] public bool? MoedaEstrangeira;
        public int? BoletoGeradoPor;
        public int? NumBoletosEnviados;
        public int? DanfesEnviados;
        public int? NumXmlEnviados;
        [FieldConverter(ConverterKind.Boolean, "1", "0")] public bool? BoletoSalvoServiçoMeldeVel;
        public string NomeParceiro;
        [FieldConverter(ConverterKind.Decimal, ",")] public decimal? ImpostoRetinoPagamento;
        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")] public DateTime? DataGeracaoBoleto;
        public string Projeto;
        public string NomeFantasiaParceiro;
        public int? CodigoAdiantamento;
        public string Uf;
        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")] public DateTime? DataDeEnvio;
        [FieldConverter(ConverterKind.Boolean, "1", "0")] public bool? LinhaDigitavelRecalculada;
        public int? TipoCobranca;
        public int? EmpresaIdDocumento;
        public string InscricaoParceiro;
        public string BeneficiarioFinalCodigo;
        public string BeneficiarioFinalNome;
        public string NumeroNfse;
        public string UfCobranca;
        public string CodigoMunicipioCobranca;
        public string QrCodePix;
        public string LinkUrlPix;
        public string QueryNfse;
        public string TxIdPix;
        public int? CondicaoDePagamentoCodigo;
        /// <summary>
        /// This is the last of 63 columns, so a line needs 62 semicolons to reach it.
        /// </summary>
        public string InformacaoCobranca;
    }
}
