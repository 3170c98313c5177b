/*
 * Describes the type-1 detail line of the bank's CNAB 400 remittance file, one line per slip. It
 * carries the payer's name, address, district, city, state and postal code; the your-number and
 * our-number; issue and due dates; face, rebate, interest and discount amounts; fine and interest
 * rule codes; wallet, service, contract, emission and species codes; the protest term; and the
 * drawer's document. System is imported for the DateTime issue and due dates, which FileHelpers
 * writes and reads as ddMMyy, so only a two-digit year is stored.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2.Cnab400.Registros
{
    /// <summary>
    /// The widths add up to 400
    /// (1+1+8+15+12+13+25+12+40+6+6+13+2+13+10+40+10+3+2+10+1+2+2+40+40+6+13+10+13+10+15+6), in
    /// line with the column ranges in the summaries; inserting or resizing a field shifts every
    /// column after it. The five amounts go through TwoDecimalsConverter into 13 columns each.
    /// TipoDocumentoSacado, TipoDocumentoSacador, TipoMulta, TipoMora and SequencialArquivo are
    /// ints written as zero-padded digits, so a value of 0 fills the whole width with zeros.
    /// DataLimiteDesconto stays six characters of text, not a date. Left-aligned text fields get
    /// trailing spaces.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBS2Cob400Detalhe1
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
        public string Aceite;

        /// <summary>
        /// 003-010
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepSacado;

        /// <summary>
        /// 011-025
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeSacado;

        /// <summary>
        /// 026-037
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string BairroSacado;

        /// <summary>
        /// 038-050
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 051-075
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 076-087
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 088-127
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        /// <summary>
        /// 128-133
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 134-139
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 140-152
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        /// <summary>
        /// 153-154
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string EstadoSacado;

        /// <summary>
        /// 155-167
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMora;

        /// <summary>
        /// 168-177
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int TipoDocumentoSacado;

        /// <summary>
        /// 178-217
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoSacado;

        /// <summary>
        /// 218-227
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string DocumentoSacado;

        /// <summary>
        /// 228-230
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCarteira;

        /// <summary>
        /// 231-232
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoServico;

        /// <summary>
        /// 233-242
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroContrato;

        /// <summary>
        /// 243-243
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoEmissao;

        /// <summary>
        /// 244-245
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieDocumento;

        /// <summary>
        /// 246-247
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string PrazoProtesto;

        /// <summary>
        /// 248-287
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string DocumentoSacador;

        /// <summary>
        /// 288-327
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Right, '0')]
        public int TipoDocumentoSacador;

        /// <summary>
        /// 328-333
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        /// <summary>
        /// 334-346
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 347-356
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int TipoMulta;

        /// <summary>
        /// 357-369
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMultaPercentual;

        /// <summary>
        /// 370-379
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int TipoMora;

        /// <summary>
        /// 380-394
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public int SequencialArquivo;
    }
}
