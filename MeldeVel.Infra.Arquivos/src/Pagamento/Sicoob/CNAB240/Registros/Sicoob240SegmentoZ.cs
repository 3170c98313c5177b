/*
 * Holds a Segment Z detail line for FileHelpers. After the 14 common control columns come a
 * 64-column authentication and a 25-column bank control field. Filler runs from 104 to 230, and
 * Ocorrencias sits at 231 to 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros
{
    /// <summary>
    /// Segmento Z do CNAB 240 de pagamentos do Sicoob: autenticação e protocolo do pagamento no arquivo
    /// de retorno.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoZ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Z";
        [FieldFixedLength(64)][FieldAlign(AlignMode.Left, ' ')] public string Autenticacao;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string ControleBancario;
        /// <summary>
        /// At 127 columns this filler is the widest in any record shown, and it is what brings the
        /// total to exactly 240.
        /// </summary>
        [FieldFixedLength(127)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
