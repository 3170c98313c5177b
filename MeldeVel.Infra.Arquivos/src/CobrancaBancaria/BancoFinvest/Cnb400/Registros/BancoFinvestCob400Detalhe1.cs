/*
 * Describes the type-1 detail line of a Finvest CNAB 400 remittance as a FileHelpers fixed-length
 * record, one line per bill. Fields are written in declaration order at fixed widths that total
 * 400, so the positions in the summaries are the real columns. Besides the bill itself (document
 * number, due and issue dates, value, payer), the line carries a final beneficiary, a debit
 * account and a fine percentage. Codes are right-aligned with zeros, and text is left-aligned with
 * spaces.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400.Registros
{
    /// <summary>
    /// Field order differs from the Daycoval detail line. The due date and value come before the
    /// issue date, the occurrence code sits at 272-273, and the last field is named
    /// SequencialRegistro, not SequencialArquivo. Code that fills one of these records therefore
    /// cannot be reused for the other by position or by name. PercentualDeMulta goes through
    /// TwoDecimalsConverter but is only four characters wide, so its converted text must fit in
    /// four columns. The debit branch and the account are each split from a one-character check
    /// digit: five digits plus one, and seven digits plus one.
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinvestCob400Detalhe1
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-015
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string BeneficiarioFinalCnpjCpf;

        /// <summary>
        /// 016-055
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string BeneficiarioFinalNome;

        /// <summary>
        /// 056-056
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDaEmpresaBeneficiariaNoBanco;

        /// <summary>
        /// 057-081
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroControleDoParticipante;

        /// <summary>
        /// 082-084
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBancoASerDebitadoNaCamaradeCompensacao;

        /// <summary>
        /// 085-096
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 097-109
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DescontoBonificacaoPorDia;

        /// <summary>
        /// 110-110
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CondicaoParaEmissaoDaPapeletaDeCobranca;

        /// <summary>
        /// 111-111
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoSeEmiteBoletoparaDebitoAutomatico;

        /// <summary>
        /// 112-121
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 122-127
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 128-140
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 141-146
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 147-148
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        /// <summary>
        /// 149-162
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        /// <summary>
        /// 163-202
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 203-207
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDeDebito;

        /// <summary>
        /// 208-208
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoDaAgenciaDeDebito;

        /// <summary>
        /// 209-215
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 216-216
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoDaContaCorrente;

        /// <summary>
        /// 217-256
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoPagador;

        /// <summary>
        /// 257-264
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepPagador;

        /// <summary>
        /// 265-271
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string EnderecamentoParaAvisoDoDebitoAutomaticoEmContaCorrente;

        /// <summary>
        /// 272-273
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaOcorrencia;

        /// <summary>
        /// 274-275
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieDeTitulo;

        /// <summary>
        /// 276-279
        /// </summary>
        [FieldFixedLength(4), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal PercentualDeMulta;

        /// <summary>
        /// 280-289
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string CampoDeMulta;

        /// <summary>
        /// 290-394
        /// </summary>
        [FieldFixedLength(105), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
