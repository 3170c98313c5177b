/*
 * Maps one 400-character detail line, record type 1, of a Sofisa Santander CNAB400 return file
 * onto fields that FileHelpers fills in declaration order; each field's summary gives its 1-based
 * column range. The line carries a ten-character rejection reason, the occurrence code and the
 * occurrence date parsed as ddMMyy. It also carries the paid, face, interest, rebate, IOF, fee and
 * discount amounts, each 13 characters wide and converted by TwoDecimalsConverter. The slip is
 * identified by a 12-digit NossoNumero, the wallet code, the company branch and account, SeuNumero
 * and a separate 12-digit correspondent NossoNumero. DataDoCredito stays as raw six-character
 * text, unlike DataOcorrencia, so the caller must interpret it.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SOF.Registros.Retorno
{
    /// <summary>
    /// The columns add up as 1+10+2+6+6+13+12+3+5+7+25+10+(6×13)+12+210 = 400. The 210-character
    /// Brancos tail runs through column 400, so this record has no file sequence field, unlike the
    /// remittance records. A new field must take its width out of Brancos, or the record no longer
    /// spans exactly 400 characters. TipoDeRegistro defaults to "1", and the parsed text replaces
    /// it when a line is read.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe1RetornoSofisa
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
        public string DataDoCredito;

        /// <summary>
        /// 020-025
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataOcorrencia;

        /// <summary>
        /// 026-038
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 039-050
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 051-053
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCarteira;

        /// <summary>
        /// 054-058
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string IdentEmpresaAgencia;

        /// <summary>
        /// 059-065
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string IdentEmpresaConta;

        /// <summary>
        /// 066-090
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 091-100
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 101-113
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 114-126
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJurosMora;

        /// <summary>
        /// 127-139
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 140-152
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;

        /// <summary>
        /// 153-165
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTarifa;

        /// <summary>
        /// 166-178
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 179-190
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumeroCorrespondente;

        /// <summary>
        /// 191-400
        /// </summary>
        [FieldFixedLength(210), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
