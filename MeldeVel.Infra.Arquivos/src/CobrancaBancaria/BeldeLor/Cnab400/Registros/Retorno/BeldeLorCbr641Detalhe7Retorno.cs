/*
 * Maps the type-7 detail line of a return file. It holds the reason and occurrence codes; the
 * posted, received and other amounts; credit and settlement dates kept as six-character text; and
 * the fee. Next come the own number, wallet, branch and account, and the company's references.
 * Then the rebate, IOF, discount, interest and other expenses, followed by a debit or credit
 * indicator and the slip value. The line ends with filler and the file sequence. Each field is
 * read in declaration order at its attribute width, so the field list is the column layout itself.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Registros.Retorno
{
    /// <summary>
    /// Widths add up to 400:
    /// 1+2+2+13+10+6+6+10+13+12+3+5+7+25+10+13+13+13+10+10+13+13+13+10+13+148+6. Most amounts are
    /// 13 characters, but ValorRecebito and OutrosRecebimento are 10, so the same converter reads
    /// fewer digits there. Unlike the remittance type-7 line, no check-digit columns follow Agencia
    /// and Conta. TipoCobranca and IndicadorDebitoCredito are padded on the right with spaces, and
    /// NossoNumero, the branch and the account on the left with zeros. The dates are left as text
    /// for the caller to parse.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641Detalhe7Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "7";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string MotivoOcorrencia;

        /// <summary>
        /// 004-005
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 006-018
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoLancamento;

        /// <summary>
        /// 019-028
        /// </summary>
        [FieldFixedLength(10), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorRecebito;

        /// <summary>
        /// 029-034
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDoCredito;

        /// <summary>
        /// 035-040
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLiquidacao;

        /// <summary>
        /// 041-050
        /// </summary>
        [FieldFixedLength(10), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrosRecebimento;

        /// <summary>
        /// 051-063
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDaTarifa;

        /// <summary>
        /// 064-075
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 076-078
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 079-083
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 084-090
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 091-115
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 116-125
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 126-138
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 139-151
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal IofDoDesconto;

        /// <summary>
        /// 152-164
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 165-174
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoCobranca;

        /// <summary>
        /// 175-184
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoCobrancaAnterior;

        /// <summary>
        /// 185-197
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJurosMora;

        /// <summary>
        /// 198-210
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrasDespesas;

        /// <summary>
        /// 211-223
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosDoDesconto;

        /// <summary>
        /// 224-233
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string IndicadorDebitoCredito;

        /// <summary>
        /// 234-246
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 247-394
        /// </summary>
        [FieldFixedLength(148), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
