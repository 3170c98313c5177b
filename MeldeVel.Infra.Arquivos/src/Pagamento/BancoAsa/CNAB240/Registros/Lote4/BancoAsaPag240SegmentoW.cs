/*
 * Maps one 240-column segment W detail line for the FileHelpers fixed-length engine, which reads
 * and writes the fields in declaration order. The widths add up to 240, so adding or resizing a
 * field moves every later column. Two 80-column text fields take up most of the line.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento W do CNAB 240 de pagamentos do Banco ASA: informações complementares do tributo, como o
    /// identificador do FGTS.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaPag240SegmentoW
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "594";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        /// <summary>
        /// W sits at column 14, after 13 columns of bank, lot, record type and sequence.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "W";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string ComplementoDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string IdentificaUsoDaInformacao;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao1;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoTributo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        /// <summary>
        /// Sixteen columns, zero-padded on the left. The tax code, contributor type and contributor
        /// number before it repeat fields that segment N also carries.
        /// </summary>
        [FieldFixedLength(16)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDoFgts;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
