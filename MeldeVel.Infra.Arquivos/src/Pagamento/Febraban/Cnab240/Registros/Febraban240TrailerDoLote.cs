/*
 * Fixed-length record for the batch trailer of a 240-column payment file, read and written by the
 * FileHelpers engine field by field in declaration order. The widths add up to 240, so widening
 * one field means narrowing another. TotalValorPagos is kept as raw digit text, while the currency
 * quantity is turned into a decimal by FiveDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros
{
    /// <summary>
    /// Trailer de lote do CNAB 240 de pagamentos no padrão FEBRABAN: fecha o lote com a quantidade de registros
    /// e a soma dos valores.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240TrailerDoLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "5";
        /// <summary>
        /// Declaration order is column order; moving a field shifts every later column.
        /// </summary>
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string TotalDaQuantidadeDeRegistrosDoLote;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')] public string TotalValorPagos;
        /// <summary>
        /// Only this field goes through a converter; the others keep the file's text or plain
        /// integer value.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal SomatorioDeQuantidadeDeMoedas;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumeroAvisoDeDebito;
        [FieldFixedLength(165)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
