/*
 * Lays out segment Z of a Caixa CNAB 240 payment file as a 240-column FileHelpers record. It
 * carries a detail's payment authentication and protocol, then padding and occurrence codes, with
 * fields mapped to columns in declaration order.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros
{
    /// <summary>
    /// Segmento Z do CNAB 240 de pagamentos da Caixa: autenticação e protocolo do pagamento no arquivo
    /// de retorno.
    /// </summary>
    [FixedLengthRecord]
    public class Caixa240SegmentoZ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "104";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Z";
        /// <summary>
        /// Sixty-four left-aligned columns (15 to 78) followed by the 25-column protocol (79 to
        /// 103); both are kept as text exactly as the line holds them.
        /// </summary>
        [FieldFixedLength(64)][FieldAlign(AlignMode.Left, ' ')] public string AutenticacaoDoPagamento;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string ProtocoloDePagamento;
        [FieldFixedLength(127)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
