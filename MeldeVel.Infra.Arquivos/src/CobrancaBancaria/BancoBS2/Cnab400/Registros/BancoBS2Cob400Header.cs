/*
 * Describes the type-0 header line that opens the remittance file. It holds the bank name and
 * code, a layout version string, the generation date, the remittance code and literals, the client
 * name, branch, account, service code and a movement parameter, followed by two sequence numbers.
 * System is imported for the DateTime DataGeracao, which is written and read as ddMMyy.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2.Cnab400.Registros
{
    /// <summary>
    /// The widths add up to 400 (1+15+3+10+6+2+7+15+40+5+7+2+10+265+6+6). The blank run ends at
    /// column 388 because 389-394 hold SequencialRegistro and 395-400 hold SequencialArquivo, both
    /// ints padded to six digits with leading zeros. CodigoRemessa is an int in two columns, so
    /// only values up to 99 fit. VersaoLayout and ParametroMovimento are text padded with trailing
    /// spaces, while Agencia, Conta and CodigoServico are digit strings padded with leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBS2Cob400Header
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-016
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>
        /// 017-019
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 020-029
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string VersaoLayout;

        /// <summary>
        /// 030-035
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 036-037
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessa;

        /// <summary>
        /// 038-044
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 045-059
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 060-099
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeCliente;

        /// <summary>
        /// 100-104
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 105-111
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 112-113
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoServico;

        /// <summary>
        /// 114-123
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ParametroMovimento;

        /// <summary>
        /// 124-388
        /// </summary>
        [FieldFixedLength(265), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 389-394
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public int SequencialRegistro;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public int SequencialArquivo;
    }
}
