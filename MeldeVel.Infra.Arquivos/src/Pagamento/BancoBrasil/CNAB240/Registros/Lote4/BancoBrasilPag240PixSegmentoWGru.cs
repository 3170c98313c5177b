/*
 * Holds one 240-column segment W line for GRU that FileHelpers maps in field order. It keeps the
 * segment W header columns 1-16 and then places the tribute identifier, the contributor and the
 * competence. Four amounts follow, each 15 wide through TwoDecimalsConverter. A 132-column blank
 * area carries the line to column 230, and the return codes fill the last ten.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento W do CNAB 240 de pagamentos do Banco do Brasil para GRU: o tributo, o contribuinte, a competência
    /// e os valores da guia.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixSegmentoWGru
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "W";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string ComplementoDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string IdentificaUsoDaInformacao;
        /// <summary>
        /// Columns 17-18, left-aligned with spaces rather than zeros, so a one-character value is
        /// written followed by a space.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string IdentificadorTributo;
        /// <summary>
        /// Columns 19-32, zero-padded on the left.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoContribuinte;
        /// <summary>
        /// Columns 33-38, a string with no date conversion, so the caller supplies the six
        /// characters already formatted.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string Competencia;
        /// <summary>
        /// Columns 39-53. The discount, late charge and interest follow in that order at 54-68,
        /// 69-83 and 84-98.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrincipal;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDesconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal MultaMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal Juros;
        /// <summary>
        /// Columns 99-230.
        /// </summary>
        [FieldFixedLength(132)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Columns 231-240.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
