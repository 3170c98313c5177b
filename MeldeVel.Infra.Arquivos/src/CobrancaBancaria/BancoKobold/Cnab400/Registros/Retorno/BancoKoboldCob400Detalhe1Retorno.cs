/*
 * Maps the type "1" detail line of a 400-character Kobold return file. It holds a ten-character
 * rejection reason, the occurrence code, payment and occurrence dates, title value, bank and
 * client numbers, rebate amount, agreement and document number. FileHelpers reads the fields in
 * declaration order, so columns 1-115 are data and 285 blanks fill the rest, with no sequence
 * number.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400.Registros.Retorno
{
    /// <summary>
    /// ValorDoTitulo is a ten-digit int read with the default integer conversion rather than
    /// TwoDecimalsConverter like ValorAbatimento, so its digits become a whole number exactly as
    /// written. Both dates stay six-character strings with no parsing.
    /// </summary>
    [FixedLengthRecord]
    public class BancoKoboldCob400Detalhe1Retorno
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
        public string MotivoRejeicao;

        /// <summary>
        /// 012-013
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 014-019
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento;

        /// <summary>
        /// 020-025
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrencia;

        /// <summary>
        /// 026-035
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int ValorDoTitulo;

        /// <summary>
        /// 036-047
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 048-060
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 061-080
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        /// <summary>
        /// 081-105
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 106-115
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 116-400
        /// </summary>
        [FieldFixedLength(285), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
