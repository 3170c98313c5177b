/*
 * Maps the type 1 detail line of a Syverel Santander CNAB400 return file, which FileHelpers reads
 * field by field in declaration order. The line gives the rejection reason and occurrence code,
 * the credit date as raw text, the occurrence date parsed as ddMMyy and the paid amount. It then
 * gives the slip's identification, bank, wallet, collecting branch, SeuNumero and document number.
 * The face, interest, rebate, IOF, expense and discount amounts follow, each 13 characters wide
 * and converted by TwoDecimalsConverter. Unlike the Sofisa return detail, this record has no
 * NossoNumero, company account or fee field.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros.Retorno
{
    /// <summary>
    /// The widths 1+10+2+6+6+13+1+3+3+5+25+10+(6×13)+237 = 400. Brancos fills columns 164-400, so
    /// there is no file sequence field. Columns 1-38 have the same fields and widths as the Sofisa
    /// return detail; the two layouts diverge from column 39.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe1RetornoSyverel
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
        /// 039-039
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoTitulo;

        /// <summary>
        /// 040-042
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 043-045
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCarteira;

        /// <summary>
        /// 046-050
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobradora;

        /// <summary>
        /// 051-075
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 076-085
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 086-098
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 099-111
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosMora;

        /// <summary>
        /// 112-124
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 125-137
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;

        /// <summary>
        /// 138-150
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDespesa;

        /// <summary>
        /// 151-163
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 164-400
        /// </summary>
        [FieldFixedLength(237), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
