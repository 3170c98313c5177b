/*
 * Describes the segment F line: the usual 14-position prefix, a single 216-position free-text
 * message at 15–230 and Ocorrencias at 231–240, for 240 in all.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento F do SISPAG CNAB 240 do Itaú: mensagem do pagamento (o número da nota fiscal).
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoF
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "F";
        /// <summary>
        /// Left-aligned and space-filled, so a short message is padded on the right up to position
        /// 230.
        /// </summary>
        [FieldFixedLength(216)][FieldAlign(AlignMode.Left, ' ')] public string Mensagem;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
