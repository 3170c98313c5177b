/*
 * Models a segment W line of complementary tax data as FileHelpers fixed-width fields totalling
 * 240 characters. It holds two free 80-character information blocks and then a tax identification
 * block with receita, contribuinte and an FGTS identifier, and it closes with occurrence codes.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento W do CNAB 240 de pagamentos da Caixa: informações complementares do tributo, como o
    /// identificador do FGTS.
    /// </summary>
    [FixedLengthRecord]
    public class Caixa240SegmentoW1
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "104";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "W";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string ComplementoDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string IdentificaUsoDaInformacao;
        /// <summary>
        /// Two 80-character blocks at positions 17 to 96 and 97 to 176, both left aligned and
        /// padded with spaces.
        /// </summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao1;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDeTributo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        /// <summary>
        /// An int written as two zero-padded digits, so 1 becomes 01 and values above 99 do not
        /// fit.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        /// <summary>
        /// Kept as a string, so its 16 digits are not limited by the range of an integer type.
        /// </summary>
        [FieldFixedLength(16)][FieldAlign(AlignMode.Right, '0')] public string CampoIdentificadorFgts;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
