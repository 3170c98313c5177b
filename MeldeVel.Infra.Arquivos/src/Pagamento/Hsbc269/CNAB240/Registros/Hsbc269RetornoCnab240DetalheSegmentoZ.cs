/*
 * Maps the Z segment of a return file, a detail line with record type 3 and segment Z that carries
 * a payment's authentication and protocol. It is read by position like the other records. Reading
 * replaces the initializers, so the preset bank code, type and segment only matter for records
 * built in code.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros
{
    /// <summary>
    /// Segmento Z do retorno do CNAB 240 de pagamentos do HSBC (269): autenticação e protocolo do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269RetornoCnab240DetalheSegmentoZ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Z";
        /// <summary>
        /// The authentication takes positions 15 to 78 and the protocol 79 to 103, both as
        /// left-aligned text.
        /// </summary>
        [FieldFixedLength(64)][FieldAlign(AlignMode.Left, ' ')] public string AutenticacaoPagamento;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string ProtocoloPagamento;
        [FieldFixedLength(127)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
