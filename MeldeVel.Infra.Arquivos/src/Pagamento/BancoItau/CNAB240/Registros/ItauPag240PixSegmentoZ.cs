/*
 * Maps segment Z, a type-3 line holding authentication and protocol text, onto FileHelpers fixed
 * columns that sum to 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros
{
    /// <summary>
    /// Segmento Z do SISPAG CNAB 240 do Itaú: autenticação do pagamento no retorno.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoZ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Z";
        /// <summary>
        /// 64 columns from 15 to 78, followed by the 25-column protocol at 79 to 103. Both are
        /// space-padded on the right.
        /// </summary>
        [FieldFixedLength(64)][FieldAlign(AlignMode.Left, ' ')] public string Autenticacao;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string ProtocoloDoPagamento;
        /// <summary>
        /// 127 spaces fill columns 104 to 230, leaving the final ten for Ocorrencias.
        /// </summary>
        [FieldFixedLength(127)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
