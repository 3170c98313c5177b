/*
 * Describes the type-1 detail line of the bank's CNAB 400 remittance file, one line per slip. It
 * holds the bank code; the company's inscription type and number; account and wallet; due and
 * issue dates; face value; our-number; document and installment numbers; your-number and
 * occurrence code; acceptance and species; the payer's inscription, name and address; the
 * collecting branch; the drawer's inscription; two instruction codes; and interest, fine and
 * discount terms. System is imported because DataVencimento and DataEmissao are DateTime values
 * written and read as ddMMyy, so only a two-digit year is stored.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanestes.Cnb400.Registros
{
    /// <summary>
    /// The widths add up to 400
    /// (1+3+2+14+7+3+6+6+13+12+10+10+25+2+1+2+2+14+40+40+12+15+8+2+5+2+14+2+2+2+13+2+10+13+6+73+6);
    /// inserting or resizing a field shifts every column after it. The due date comes before the
    /// issue date here, in 031-036 and then 037-042. ValorDoTitulo, ValorJuros and ValorDesconto go
    /// through TwoDecimalsConverter in 13 columns each. ValorMulta is ten characters of text padded
    /// with trailing spaces, so the caller formats it, and DataLimiteDesconto is also plain text.
    /// Inscription numbers are 14-character strings, so an 11-digit number is written with three
    /// leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBanestesCob400Detalhe1
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-004
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        /// <summary>
        /// 005-006
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricaoEmpresa;

        /// <summary>
        /// 007-020
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoEmpresa;

        /// <summary>
        /// 021-027
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 028-030
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCarteira;

        /// <summary>
        /// 031-036
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 037-042
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 043-055
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 056-067
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 068-077
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 078-087
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroParcelaCarnet;

        /// <summary>
        /// 088-112
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 113-114
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOcorrencia;

        /// <summary>
        /// 115-115
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        /// <summary>
        /// 116-117
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Especie;

        /// <summary>
        /// 118-119
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoSacado;

        /// <summary>
        /// 120-133
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoSacado;

        /// <summary>
        /// 134-173
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        /// <summary>
        /// 174-213
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoSacado;

        /// <summary>
        /// 214-225
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string BairroSacado;

        /// <summary>
        /// 226-240
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeSacado;

        /// <summary>
        /// 241-248
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepSacado;

        /// <summary>
        /// 249-250
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string UfSacado;

        /// <summary>
        /// 251-255
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        /// <summary>
        /// 256-257
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoSacador;

        /// <summary>
        /// 258-271
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoSacador;

        /// <summary>
        /// 272-273
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 274-275
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 276-277
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoJuros;

        /// <summary>
        /// 278-290
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJuros;

        /// <summary>
        /// 291-292
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 293-302
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ValorMulta;

        /// <summary>
        /// 303-315
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 316-321
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        /// <summary>
        /// 322-394
        /// </summary>
        [FieldFixedLength(73), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
