/*
 * Maps the header line (record type "0") of a 400-column remittance for FileHelpers. Agency,
 * institution, the remittance literal, the agreement and a seven-column NumeroDaRemessa come
 * before the filler. Fields are taken in declaration order at fixed widths, so the ranges in the
 * summaries are running sums of the widths.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400NFO.Registros
{
    /// <summary>
    /// Widths total 400 (1+5+15+2+40+1+7+2+20+7+294+6). Unlike BancoBradescoCob400HeaderHsbc,
    /// Operacao sits at column 64, after NomeInstiruicao, instead of column 2. It is a one-column
    /// int, so it holds one digit.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderNaFom
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-006
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 007-021
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 022-023
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoInstiruicao;

        /// <summary>
        /// 024-063
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeInstiruicao;

        /// <summary>
        /// 064-064
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        /// <summary>
        /// 065-071
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 072-073
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 074-093
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        /// <summary>
        /// 094-100
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaRemessa;

        /// <summary>
        /// 101-394
        /// </summary>
        [FieldFixedLength(294), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
