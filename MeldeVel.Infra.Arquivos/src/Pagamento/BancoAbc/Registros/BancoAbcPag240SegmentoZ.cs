/*
 * Another 240-column FileHelpers record. Lot and sequence are ints here, so they are parsed as
 * numbers on read, and non-numeric text in those columns makes the read fail.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros
{
    /// <summary>
    /// Segmento Z do retorno do CNAB 240 de pagamentos do Banco ABC (246): autenticação eletrônica do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoZ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "246";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Z";
        [FieldFixedLength(64)][FieldAlign(AlignMode.Left, ' ')] public string AutenticacaoEletronicaDoPagamento;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string ProtocoloDoPagamento;
        [FieldFixedLength(127)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// The last ten columns are kept as one string of occurrence codes and are not split here.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
