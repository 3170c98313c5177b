/*
 * Maps one 400-column Pix transfer line of the Safra remittance onto a FileHelpers fixed-length
 * record, with columns set by declaration order and widths totalling 400. The shared prefix, up to
 * the amount at 117-129, matches the other detail records. After it come the ISPB at 133-140, the
 * destination account type at 141-142, the supplier name at 156-195 and the 77-column key at
 * 196-272. The usual payment date, authorized amount and currency follow, then the initiation form
 * at 296-297 and the Txid at 298-332.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Detalhe de transferência Pix da remessa do Safra em 400 posições: "PIX" nas colunas 77-79, com a chave,
    /// o ISPB e o tipo da conta de destino.
    /// </summary>
    [FixedLengthRecord]
    public class Safra400DetalhePagamentoPixTransferencia
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumInscricao;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string CodAgencia;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string CodigoFornecedor;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string NumCompromisso;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDocumento;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// Occupies only column 90, as a single zero-filled character.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoFavorecido;
        [FieldFixedLength(17)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumeroCompromisso;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOperacao;
        /// <summary>
        /// Written as two zero-padded digits, so 5 becomes "05".
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoOcorrencia;
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataVencimento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoPagamento;
        /// <summary>
        /// Eight zero-filled columns, so an ISPB shorter than eight digits gains leading zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoISPB;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeContaDestino;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeFornecedor;
        /// <summary>
        /// Left-aligned in 77 columns, 196-272, so a shorter key is space-padded on the right.
        /// </summary>
        [FieldFixedLength(77)][FieldAlign(AlignMode.Left, ' ')] public string ChavePix;
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataPagamento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAutorizadoPag;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string Moeda;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string FormaIniciacao;
        /// <summary>
        /// Thirty-five columns, 298-332, space-padded on the right; the 62 filler columns after it
        /// bring the line up to the sequence at 395-400.
        /// </summary>
        [FieldFixedLength(35)][FieldAlign(AlignMode.Left, ' ')] public string Txid;
        [FieldFixedLength(62)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumSequencial;
    }
}
