/*
 * Describes one detail line of the 444-column remittance, one per billing document, as a
 * FileHelpers fixed-length record. RemessaIDServicosFianceirosCob444 fills an instance from each
 * document and its collection account, takes SequencialRegistro from its shared running counter,
 * and passes it to a multi-record engine along with the header and trailer records. The builder
 * never sets some fields, such as DebitoAutomatico, ModalidadeOperacao or DataLiquidacao, yet they
 * are still written and take their alignment padding, which keeps the line at full width.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444.Registros
{
    /// <summary>
    /// Field widths are written in declaration order, so reordering members shifts every column;
    /// widths here add up to the 444-column detail line.
    /// </summary>
    [FixedLengthRecord()]
    public class IDServicosFianceirosCob444Detalhe
    {
        /// <summary>
        /// Fixed first column identifying the record as a detail.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoRegistro = "1";

        /// <summary>
        /// Columns 2-20; the builder never sets this field, so it goes out as 19 blanks.
        /// </summary>
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')]
        public string DebitoAutomatico;

        /// <summary>
        /// Right-aligned zero-filled fields are numeric; left-aligned space-filled ones are text
        /// and are cut or padded to width.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string Coobrigacao;

        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string CaracteristicaEspecial;

        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')]
        public string ModalidadeOperacao;

        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string NaturezaOperacao;

        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')]
        public string OrigemRecurso;

        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')]
        public string ClasseRiscoOperacao;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        /// <summary>
        /// Columns 38-62 carry the document's NumeroControle as given, with no upper-casing or
        /// symbol removal, unlike the payer fields.
        /// </summary>
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')]
        public string NumeroControleParticipante;

        /// <summary>
        /// Set to 439 only when the document's TipoDocumento is "51"; otherwise the empty string is
        /// zero-filled to "000".
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string NumeroBanco;

        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string Zeros2;

        /// <summary>
        /// Columns 71-82; the builder strips symbols from NossoNumero and zero-pads it to 12
        /// itself, e.g. "1234" becomes "000000001234".
        /// </summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoTituloBanco;

        /// <summary>
        /// Two-decimal value converter over 10 columns; ValorPago is never set by the remittance,
        /// so it writes zero.
        /// </summary>
        [FieldFixedLength(10)][FieldConverter(typeof(TwoDecimalsConverter))][FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CondicaoEmissaoPapeleta;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoEmissaoPapeletaDebitoAutomatico;

        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string DataLiquidacao;

        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoOperacaoBanco;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string IndicadorRateioCredito;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string EnderecamentoAvisoDebitoAutomatico;

        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// Comes from the account's AcaoRemessa, so every detail in one file carries the same
        /// occurrence code.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoOcorrencia;

        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// Dates use a two-digit year, ddMMyy, e.g. 05/03/2025 becomes "050325".
        /// </summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "ddMMyy")]
        public System.DateTime DataVencimento;

        /// <summary>
        /// Columns 127-139, filled from the document's ValorDocumento.
        /// </summary>
        [FieldFixedLength(13)][FieldConverter(typeof(TwoDecimalsConverter))][FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        /// <summary>
        /// BancoEncarregado and AgenciaDepositaria take the document's own bank and cedente agency,
        /// not the fixed 439 used in NumeroBanco.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string BancoEncarregado;

        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDepositaria;

        /// <summary>
        /// Receives the raw TipoDocumento, the same code that decides NumeroBanco and
        /// NumeroNfDuplicata.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string Identificacao;

        /// <summary>
        /// Filled from the document's DataDocumento in the same ddMMyy form as DataVencimento.
        /// </summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "ddMMyy")]
        public System.DateTime DataEmissao;

        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string PrimeiraInstrucao;

        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string SegundaInstrucao;

        /// <summary>
        /// Holds the account cedente's inscription code, while TipoInscricaoSacado at columns
        /// 219-220 holds the payer's.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')]
        public string TipoPessoa;

        /// <summary>
        /// Named Zeros3 but space-filled and left-aligned; left unset it is written as 12 blanks.
        /// </summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Left, ' ')]
        public string Zeros3;

        /// <summary>
        /// Columns 174-192 take the document's CodigoConvenio.
        /// </summary>
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')]
        public string NumeroTermoDeCessao;

        /// <summary>
        /// Filled from ValorAquisicao; ValorAbatimento below is never set and so writes zero.
        /// </summary>
        [FieldFixedLength(13)][FieldConverter(typeof(TwoDecimalsConverter))][FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPresenteParcela;

        [FieldFixedLength(13)][FieldConverter(typeof(TwoDecimalsConverter))][FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoSacado;

        /// <summary>
        /// The payer's CNPJ/CPF is trimmed and stripped of symbols, so a shorter number is
        /// zero-filled on the left to 14 digits.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')]
        public string InscricaoSacado;

        /// <summary>
        /// The payer name is upper-cased and stripped of accents and symbols before being cut or
        /// padded to 40 columns.
        /// </summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoCompleto;

        /// <summary>
        /// Filled with the first invoice's number only when TipoDocumento is "DM" or "DSF"; any
        /// other type, or no invoice, leaves nine blanks.
        /// </summary>
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')]
        public string NumeroNfDuplicata;

        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')]
        public string NumeroSerieNfDuplicata;

        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// Columns 335-394 are built from the document's own Cedente, whereas TipoPessoa uses the
        /// account's cedente.
        /// </summary>
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')]
        public string Cedente;

        /// <summary>
        /// 44 columns to hold a full electronic invoice access key.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')]
        public string ChaveNf;

        /// <summary>
        /// Six columns cap the file at 999999 records.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
