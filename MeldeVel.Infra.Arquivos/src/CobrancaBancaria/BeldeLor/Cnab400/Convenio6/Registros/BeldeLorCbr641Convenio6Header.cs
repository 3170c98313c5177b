/*
 * Maps the 400-character header line of this CNAB400 layout onto a FileHelpers fixed-length
 * record, so one instance is read from or written as one line. Fields are taken in declaration
 * order at the widths their attributes give, which makes the order of the fields the order of the
 * columns. The widths add up to exactly 400 (1+3+1+2+10+15+5+1+7+1+6+40+15+10+20+257+6), so
 * widening any field means narrowing Brancos by the same number of characters.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio6.Registros
{
    /// <summary>
    /// Right alignment with '0' pads digit fields on the left, so a SequencialArquivo of "1" is
    /// written as "000001". Left alignment with ' ' pads text fields on the right. TipoDeRegistro
    /// starts as "0", so a new instance already writes its record type without the caller setting
    /// it. Operacao is an int in a single column, so only 0 to 9 fit. DataGeracao goes through the
    /// ddMMyy date converter: six characters of day, month and two-digit year.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCbr641Convenio6Header
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-004
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 005-005
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        /// <summary>
        /// 006-007
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 008-017
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRetorno;

        /// <summary>
        /// 018-032
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 033-037
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 038-038
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDigito;

        /// <summary>
        /// 039-045
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 046-046
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string ContaDigito;

        /// <summary>
        /// 047-052
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 053-092
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 093-107
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 108-117
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroRetorno;

        /// <summary>
        /// 118-137
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string NumeroConvenio;

        /// <summary>
        /// 138-394
        /// </summary>
        [FieldFixedLength(257), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
