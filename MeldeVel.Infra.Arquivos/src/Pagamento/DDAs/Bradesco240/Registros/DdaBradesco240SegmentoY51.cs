/*
 * Maps a 240-character segment Y line through FileHelpers in declaration order, with widths
 * summing to 240 and the same layout as DdaBradesco240SegmentoY2 and DdaBradesco240SegmentoY3.
 * IdentificacaoRegistroOpcional carries no default, so the class accepts a Y line of any optional
 * type.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240.Registros
{
    /// <summary>
    /// Segmento Y do retorno de DDA do Bradesco em CNAB 240, registro opcional 51.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBradesco240SegmentoY51
    {
        /// <summary>
        /// Defaults are for objects built in code; a read replaces them.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "237";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Y";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoRegistroOpcional;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoInscricaoSacado;
        /// <summary>
        /// Text so the 15 characters keep leading zeros; zero-padded on write.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoSacado;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeSacado;
        /// <summary>
        /// Remaining 165 characters, positions 76 to 240, kept unsplit.
        /// </summary>
        [FieldFixedLength(165)][FieldAlign(AlignMode.Left, ' ')] public string Conteudo;
    }
}
