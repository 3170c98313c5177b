/*
 * Describes the 240-character file header line of a bank code 033 CNAB 240 vendor return for the
 * FileHelpers fixed-length engine. Each field starts where the widths declared before it end, and
 * all the widths add up to 240. The reader's record selector picks this type when a line starts
 * with "033" and characters 3 to 7 read "00000". PreencherHeader then copies Banco and DataGeracao
 * into the account being filled.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros
{
    [FixedLengthRecord]
    public class BancoSantanderCob240VendorHeader
    {
        /// <summary>
        /// When a record is written, right alignment with '0' pads on the left, so "33" becomes
        /// "033". The reader rejects any line whose first three characters are not "033".
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        /// <summary>
        /// Together with LoteDeServico "0000", this gives the "00000" at offset 3 that marks the
        /// file header. The initializer only sets a newly created instance, and reading a line
        /// assigns the value found there.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Convenio;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDv;

        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaConta;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDv;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaContaDv;

        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessaRetorno;

        /// <summary>
        /// Eight characters parsed as day, month and four-digit year. The result becomes the
        /// account's DataDoArquivo.
        /// </summary>
        [FieldFixedLength(8),
            FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataGeracao;
        
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0'), FieldConverter(ConverterKind.Date, "HHmmss")]
        public DateTime HoraGeracao;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Densidade;

        [FieldFixedLength(69), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos5;

        /// <summary>
        /// Default carried by new instances, written zero-padded into the last three of the 240
        /// characters.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string LayoutArquivo = "050";
    }
}
