/*
 * Maps the 400-column type-0 opening line of the CNAB 400 return file through FileHelpers'
 * fixed-length attributes, in declaration order. Only DataGeracao is parsed as a date, using the
 * ddMMyy pattern with a two-digit year. DataDeCredito stays as six characters of text.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400.Registros.Retorno
{
    /// <summary>
    /// ExactLength rejects any line whose length differs from the sum of the widths, 400; the
    /// 266-column filler occupies columns 114–379.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoOuribankCob400HeaderRetorno
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";
        /// <summary>
        /// Parsed as an int, so this single column must be a digit.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int Operacao;
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Left)]
        public string LiteralRetorno;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoDeServico;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left)]
        public string LiteralServico;
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Convenio;
        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left)]
        public string NomeDaEmpresa;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left)]
        public string NomeDoBanco;
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Densidade;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left)]
        public string AvisoBancario;
        [FieldFixedLength(266)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDeCredito;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left)]
        public string Branco2;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
