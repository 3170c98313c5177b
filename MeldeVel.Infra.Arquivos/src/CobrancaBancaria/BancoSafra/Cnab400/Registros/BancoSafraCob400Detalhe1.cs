/*
 * Maps Banco Safra's type-1 detail line of 400 columns for FileHelpers, one per bill. The bill
 * amount comes right after the type column, followed by company inscription, bank, beneficiary
 * agency and account, occurrence, acceptance, wallet and instruction codes, the company's and
 * bank's numbers, and issue and due dates. Payer identity and address, species, discount,
 * issuing-bank flag, drawer or guarantor, protest days, daily interest, discount type and limit,
 * rebate-or-fine text and filler follow. Two six-digit zero-filled counters close the line:
 * SequencialArquivo at 389–394 and SequencialRegistro at 395–400, both left to the caller.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400.Registros
{
    /// <summary>
    /// Declaration order fixes the columns, so the widths must keep summing to 400. ValorDoTitulo,
    /// ValorDesconto and ValorJurosDia pass through TwoDecimalsConverter before being zero-filled
    /// to 13 columns. TipoInscricaoPagador and TipoDesconto are ints zero-filled to their widths,
    /// so 2 becomes "02" in the first and "0000000002" in the second. DataEmissao and
    /// DataVencimento are written as ddMMyy, but DataLimiteDesconto is text, so an empty one
    /// becomes 000000. ValorAbatimentoOuMulta is space-filled text written as given.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSafraCob400Detalhe1
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-014
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 015-016
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EmpresaTipoInscricao;

        /// <summary>
        /// 017-030
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string EmpresaInscricao;

        /// <summary>
        /// 031-040
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string BancoCobranca;

        /// <summary>
        /// 041-045
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario;

        /// <summary>
        /// 046-052
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario;

        /// <summary>
        /// 053-057
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobraca;

        /// <summary>
        /// 058-059
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOcorrencia;

        /// <summary>
        /// 060-060
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        /// <summary>
        /// 061-063
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 064-065
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 066-067
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 068-092
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 093-102
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string UsoEmpresa;

        /// <summary>
        /// 103-114
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 115-120
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 121-126
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 127-128
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int TipoInscricaoPagador;

        /// <summary>
        /// 129-142
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        /// <summary>
        /// 143-182
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 183-222
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoPagador;

        /// <summary>
        /// 223-234
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string BairroPagador;

        /// <summary>
        /// 235-242
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepPagador;

        /// <summary>
        /// 243-257
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadePagador;

        /// <summary>
        /// 258-259
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string EstadoPagador;

        /// <summary>
        /// 260-261
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Especie;

        /// <summary>
        /// 262-274
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 275-275
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string BancoEmitenteBoleto;

        /// <summary>
        /// 276-315
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string SacadorAvalista;

        /// <summary>
        /// 316-317
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string NumDiasProtesto;

        /// <summary>
        /// 318-330
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJurosDia;

        /// <summary>
        /// 331-340
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int TipoDesconto;

        /// <summary>
        /// 341-346
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        /// <summary>
        /// 347-356
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ValorAbatimentoOuMulta;

        /// <summary>
        /// 357-388
        /// </summary>
        [FieldFixedLength(32), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 389-394
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
