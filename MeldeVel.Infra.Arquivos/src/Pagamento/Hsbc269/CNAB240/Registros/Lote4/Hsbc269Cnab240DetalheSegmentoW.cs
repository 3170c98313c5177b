/*
 * Maps segment W of the HSBC (269) CNAB 240 payment file onto a 240-column FileHelpers record,
 * with columns set by the order of the declarations: the bank code sits at 1-3, the two 80-column
 * information blocks at 17-96 and 97-176, the tribute identifier at 177-178 and the return
 * occurrence at 231-240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento W do CNAB 240 de pagamentos do HSBC (269): informações complementares do tributo.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoW
    {
        /// <summary>
        /// Preset to 269, as TipoDeRegistro and Segmento are, so a caller fills only the remaining
        /// fields.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        /// <summary>
        /// Right-aligned with zeros, so a lot number of "1" is written as "0001" in columns 4-7.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "W";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string ComplementoDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string UsoDasInformacoes;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao1;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDeTributo;
        [FieldFixedLength(52)][FieldAlign(AlignMode.Left, ' ')] public string Informacao3;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciaRetorno;
    }
}
