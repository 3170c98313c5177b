/*
 * Describes the type-1 detail line of the bank's return file. For one slip it reports rejection
 * reasons and an occurrence code, the credit and occurrence dates, the paid, discount, face,
 * rebate, interest and expense amounts, and the participant and document identifiers used to match
 * the line to an issued slip.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros.Retorno
{
    /// <summary>
    /// The widths add up to 400 (1+10+2+6+6+13+13+13+1+25+10+13+5+13+13+256), and Brancos runs to
    /// column 400, so this record has no sequence field. The six amounts are decimals read through
    /// TwoDecimalsConverter from 13 characters each. DataCredito and DataOcorrenciaBanco stay as
    /// six-character text and are not parsed into dates here, so any blank or zero-filled value
    /// reaches the caller as it is. Left-aligned text such as NumeroControleParticipante may keep
    /// the trailing spaces from the file.
    /// </summary>
    [FixedLengthRecord]
    public class BancoArttaCob400Detalhe1Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string MotivosRejeicao;

        /// <summary>
        /// 012-013
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOcorrencia;

        /// <summary>
        /// 014-019
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataCredito;

        /// <summary>
        /// 020-025
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrenciaBanco;

        /// <summary>
        /// 026-038
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 039-051
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DescontoConcedido;

        /// <summary>
        /// 052-064
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        /// <summary>
        /// 065-065
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoTituloNoBanco;

        /// <summary>
        /// 066-090
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroControleParticipante;

        /// <summary>
        /// 091-100
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 101-113
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal AbatimentoConcedido;

        /// <summary>
        /// 114-118
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobradora;

        /// <summary>
        /// 119-131
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosDeMora;

        /// <summary>
        /// 132-144
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DespesasCobranca;

        /// <summary>
        /// 145-400
        /// </summary>
        [FieldFixedLength(256), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
