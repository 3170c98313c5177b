/*
 * Maps the type-1 line of a 400-column file for FileHelpers, one per bill. It carries company and
 * payer identification, occurrence and instruction codes, the company's and bank's numbers for the
 * bill, issue and due dates, amounts, payer address, discount, interest, rebate, wallet, currency,
 * fine and protest settings, and the drawer or guarantor. Fields are written in declaration order
 * at the widths given, ending with the six-digit NumeroSequencial. DataEmissao and DataVencimento
 * are DateTime values written as ddMMyy, while DataDesconto is text the caller must already format
 * in six columns.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRibeiraoPreto.Cnab400.Registros
{
    /// <summary>
    /// ValorDoTitulo, ValorDesconto, JurosDia and Abatimento are decimals turned into text by
    /// TwoDecimalsConverter, then zero-filled on the left to 13 columns, so their scale comes from
    /// that converter. ValorOuTaxaDeMulta is instead a 10-column string space-filled on the right,
    /// written as the caller formats it. Code fields are zero-filled, so a Carteira of "1" becomes
    /// "001". An empty DataDesconto is written as 000000. TipoDeRegistro starts as "1".
    /// </summary>
    [FixedLengthRecord]
    public class RibeiraoPretoCob400RegistroTransacao
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-021
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>
        /// 022-022
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        /// <summary>
        /// 023-036
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string IdentificaoInscricaoEmpresa;

        /// <summary>
        /// 037-050
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoEmpresa;

        /// <summary>
        /// 051-052
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOcorrencia;

        /// <summary>
        /// 053-054
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 055-056
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 057-081
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 082-093
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 094-099
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 100-105
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 106-118
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 119-132
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoInscricaoSacado;

        /// <summary>
        /// 133-146
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoSacado;

        /// <summary>
        /// 147-186
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        /// <summary>
        /// 187-196
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Logradouro;

        /// <summary>
        /// 197-204
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 205-216
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string Bairro;

        /// <summary>
        /// 217-231
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        /// <summary>
        /// 232-233
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Estado;

        /// <summary>
        /// 234-239
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto;

        /// <summary>
        /// 240-252
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 253-254
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Especie;

        /// <summary>
        /// 255-267
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosDia;

        /// <summary>
        /// 268-280
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal Abatimento;

        /// <summary>
        /// 281-283
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 284-286
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 287-288
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Moeda;

        /// <summary>
        /// 289-290
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 291-300
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ValorOuTaxaDeMulta;

        /// <summary>
        /// 301-302
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DiasParaAplicarMulta;

        /// <summary>
        /// 303-304
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DiasParaProtesto;

        /// <summary>
        /// 305-344
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string SacadorOuAvalista;

        /// <summary>
        /// 345-394
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
