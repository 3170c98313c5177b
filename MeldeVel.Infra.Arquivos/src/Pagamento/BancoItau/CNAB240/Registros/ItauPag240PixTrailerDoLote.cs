/*
 * Defines the type-5 batch trailer as FileHelpers fixed columns that total 240. The caller
 * supplies the batch number, the record count and the total paid.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros
{
    /// <summary>
    /// Trailer de lote do SISPAG CNAB 240 do Itaú: quantidade de registros e total pago do lote.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixTrailerDoLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "5";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// A count of 14 records is written as 000014 at columns 18 to 23.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int TotalDaQuantidadeDeRegistrosDoLote;
        /// <summary>
        /// 18 columns here, wider than the 15-column amounts of the detail segments, but using the
        /// same TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalValorPagos;
        /// <summary>
        /// A string written as zeros when empty, occupying columns 42 to 59.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')] public string Zeros1;
        [FieldFixedLength(171)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
