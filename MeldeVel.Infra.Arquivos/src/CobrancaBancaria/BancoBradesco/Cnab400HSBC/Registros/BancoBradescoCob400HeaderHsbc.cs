/*
 * Maps the header line (record type "0") of a 400-column remittance file for FileHelpers. Each
 * public field becomes a fixed slice of the line, taken in declaration order, so the column ranges
 * in the summaries are running sums of the widths. Reordering or resizing a field therefore shifts
 * every later column. Fields aligned right are padded on the left with '0'; fields aligned left
 * are padded on the right with spaces.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400HSBC.Registros
{
    /// <summary>
    /// The widths add up to exactly 400 (1+1+7+15+2+40+3+15+5+20+6+279+6). For example, NomeEmpresa
    /// starts at column 27 because the five fields before it take 26 columns. Operacao is a
    /// one-column int, so it holds a single digit.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderHsbc
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-002
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        /// <summary>
        /// 003-009
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 010-024
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 025-026
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 027-066
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeEmpresa;

        /// <summary>
        /// 067-069
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 070-084
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>
        /// 085-089
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 090-109
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Cedente;

        /// <summary>
        /// 110-115
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataGeracao;

        /// <summary>
        /// 116-394
        /// </summary>
        [FieldFixedLength(279), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
