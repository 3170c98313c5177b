/*
 * Maps segment W, a type-3 line that carries free-text tax information, onto FileHelpers fixed
 * columns. The widths add up to 240, and no converters are used, so every value is text or a
 * zero-padded integer.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros
{
    /// <summary>
    /// Segmento W do SISPAG CNAB 240 do Itaú: informações complementares do tributo.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoW
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "W";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string ComplementoDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string UsoDasInformacoes;
        /// <summary>
        /// Informacao1 and Informacao2 each span 80 space-padded columns, at 17 to 96 and 97 to
        /// 176.
        /// </summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao1;
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        /// <summary>
        /// Two zero-padded characters at columns 177 to 178, followed by 52 columns of further text
        /// up to 230.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDeTributo;
        [FieldFixedLength(52)][FieldAlign(AlignMode.Left, ' ')] public string Informacao3;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
