/*
 * Maps the type-1 detail line of the Guanabara Itaú CNAB400 remittance onto a 400-character
 * FileHelpers record whose fields follow the file's column order exactly. It carries the cedente's
 * branch, account and registration, the title's occurrence, instructions, dates and amounts, and
 * the sacado's registration, name and address. It also holds the wallet, ParametroMovimento,
 * NossoNumeroCorrespondente and the fine fields. Unlike the Vendor detail, DataEmissao,
 * DataVencimento and DataDesconto are plain strings, so the caller must supply them already six
 * characters long. Because they are right-aligned with '0' fill, an empty date is written as
 * "000000".
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara.Registros
{
    /// <summary>
    /// The widths add up to 400, from TipoDeRegistro at 1 to SequencialArquivo at 395-400, so
    /// changing a width or the field order shifts every later column. The four 13-character amounts
    /// and the 4-character PercentualMuta go through TwoDecimalsConverter and are then zero-filled
    /// on the left. Zero-filled strings gain leading zeros, for example AgenciaCedente "123"
    /// becomes "00123", while text fields such as NomeSacado gain trailing spaces. LogradouroSacado
    /// is only 10 characters wide (158-167), which leaves 168-179 to BairroSacado.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe1Guanabara
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-006
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCedente;

        /// <summary>
        /// 007-013
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteCedente;

        /// <summary>
        /// 014-015
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoInscricaoCedente;

        /// <summary>
        /// 016-029
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoCedente;

        /// <summary>
        /// 030-039
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string BancoCobranca;

        /// <summary>
        /// 040-044
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        /// <summary>
        /// 045-045
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        /// <summary>
        /// 046-047
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 048-049
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 050-051
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 052-057
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataEmissao;

        /// <summary>
        /// 058-063
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// 064-088
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 089-101
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 102-103
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoInscricaoSacado;

        /// <summary>
        /// 104-117
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoSacado;

        /// <summary>
        /// 118-157
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        /// <summary>
        /// 158-167
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string LogradouroSacado;

        /// <summary>
        /// 168-179
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string BairroSacado;

        /// <summary>
        /// 180-187
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepSacado;

        /// <summary>
        /// 188-202
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeSacado;

        /// <summary>
        /// 203-204
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string EstadoSacado;

        /// <summary>
        /// 205-210
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto;

        /// <summary>
        /// 211-223
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 224-225
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        /// <summary>
        /// 226-238
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMora;

        /// <summary>
        /// 239-251
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 252-254
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string NumeroCarteira;

        /// <summary>
        /// 255-264
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ParametroMovimento;

        /// <summary>
        /// 265-276
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumeroCorrespondente;

        /// <summary>
        /// 277-280
        /// </summary>
        [FieldFixedLength(4), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal PercentualMuta;

        /// <summary>
        /// 281-282
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 283-394
        /// </summary>
        [FieldFixedLength(112), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
