/*
 * Maps the type-1 detail line of an Itaú CNAB400 Vendor return file onto a 400-character
 * FileHelpers record. It exposes MotivoRejeicao, the occurrence code and date, ValorDoCredito,
 * NossoNumero, the wallet, branch and account, and the SeuNumero and NumeroDocumento references.
 * It also holds the title, IOF, TarifaCobranca, discount and other-credit amounts. Unlike the
 * remittance records it has no SequencialArquivo: Brancos runs from 160 to 400 and takes in
 * whatever those columns hold.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros.Retorno
{
    /// <summary>
    /// The widths add up to 400: 1, 10, 2 and 6, then ValorDoCredito at 13, then 12, 3, 5, 7, 25
    /// and 10, then five more 13-character amounts, then 241. DataOcorrencia is parsed with ddMMyy
    /// into a non-nullable DateTime, so the record cannot hold an absent date. All six amounts go
    /// through TwoDecimalsConverter. FieldAlign only pads on write, so on read the string fields
    /// keep their zero fill and trailing spaces; for example, Agencia comes back as "00123", not
    /// "123".
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400VndDetalhe1Retorno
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
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataOcorrencia;

        /// <summary>
        /// 020-032
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoCredito;

        /// <summary>
        /// 033-044
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 045-047
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string NumeroCarteira;

        /// <summary>
        /// 048-052
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 053-059
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 060-084
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 085-094
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 095-107
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 108-120
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;

        /// <summary>
        /// 121-133
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal TarifaCobranca;

        /// <summary>
        /// 134-146
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 147-159
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOutroCredito;

        /// <summary>
        /// 160-400
        /// </summary>
        [FieldFixedLength(241), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
