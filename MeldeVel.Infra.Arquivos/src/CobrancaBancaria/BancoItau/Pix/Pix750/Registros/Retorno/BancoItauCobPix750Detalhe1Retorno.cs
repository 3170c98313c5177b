/*
 * Maps the type "1" detail line of the 750-character Itaú Pix return file. It carries the
 * occurrence, paid amount, agency and account, the client's own number, and the title value, fine,
 * fees and discount. FileHelpers reads fields in declaration order by width, so data fills columns
 * 1-118, then 626 blanks, then a six-digit sequence at 745-750. The five money fields are 13
 * characters each and go through TwoDecimalsConverter.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno
{
    /// <summary>
    /// DataOcorrencia is parsed as a DateTime with the ddMMyy pattern, so text like 150324 becomes
    /// 15 March of year 24 under the parser's two-digit year rule. Text that is not a valid date in
    /// that pattern makes reading the line fail. DataPagamento, by contrast, is kept as raw text
    /// and is not checked. Any added or widened field must be balanced against Brancos to keep the
    /// line at 750 characters.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCobPix750Detalhe1Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 004-009
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento;

        /// <summary>
        /// 010-015
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataOcorrencia;

        /// <summary>
        /// 016-028
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 029-029
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificadorDocumento;

        /// <summary>
        /// 030-034
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 035-041
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 042-066
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 067-079
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 080-092
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMulta;

        /// <summary>
        /// 093-105
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTarifas;

        /// <summary>
        /// 106-118
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 119-744
        /// </summary>
        [FieldFixedLength(626), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 745-750
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
