/*
 * Maps the Genial type-1 transaction line of 400 columns to and from an object through
 * FileHelpers. The line holds the company and bank identification, occurrence and instructions,
 * then the title, the payer, discount, rebate and interest, and the fine code and percentage.
 * Columns 224-394 are padding, and 395-400 hold the sequence. Unlike the other detail records in
 * this document, it uses no date converter, so no DateTime appears.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    /// <summary>
    /// Fields are written and read in declaration order, and each width must match its column
    /// range: 224-394 gives 171 for Brancos, and the widths total 400. DataEmissao, DataVencimento
    /// and DataLimiteDesconto are strings. The caller must supply them already formatted, and a
    /// value shorter than six gets leading zeros instead of a date conversion. PercentualMulta is
    /// also text, left-aligned and space-filled to ten columns, not passed through
    /// TwoDecimalsConverter. The four amounts (title, discount, rebate, daily interest) take 13
    /// zero-filled columns each, and their text comes from TwoDecimalsConverter. TipoDeRegistro
    /// defaults to "1". IdentificaoEmpresa, CondicaoEmissao and Identificacao are single
    /// space-filled columns. The closing six-column number is named SequencialRegistro here, not
    /// SequencialArquivo.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400TransacaoGenial
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-002
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificaoEmpresa;

        /// <summary>
        /// 003-005
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 006-006
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CondicaoEmissao;

        /// <summary>
        /// 007-008
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoOcorrencia;

        /// <summary>
        /// 009-010
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 011-012
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 013-013
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Identificacao;

        /// <summary>
        /// 014-025
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 026-031
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataEmissao;

        /// <summary>
        /// 032-037
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// 038-047
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumDocumento;

        /// <summary>
        /// 048-060
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 061-062
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        /// <summary>
        /// 063-076
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoPagador;

        /// <summary>
        /// 077-116
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 117-156
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoPagador;

        /// <summary>
        /// 157-164
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CEP;

        /// <summary>
        /// 165-170
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        /// <summary>
        /// 171-183
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 184-185
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        /// <summary>
        /// 186-198
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 199-211
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJurosDia;

        /// <summary>
        /// 212-213
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 214-223
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualMulta;

        /// <summary>
        /// 224-394
        /// </summary>
        [FieldFixedLength(171), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
