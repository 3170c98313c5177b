/*
 * Maps segment J of the Sicoob CNAB 240 payment lot to a 240-character FileHelpers record for
 * paying a bank slip by its barcode. Fields follow declaration order, and the widths sum to 240.
 * Positions 1–17 match the other detail segments, and Sicoob240SegmentoJ52 reuses the letter J.
 * Defaults give bank 756, type 3, segment J and currency code 09.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J do CNAB 240 de pagamentos do Sicoob: liquidação de títulos (boletos) pelo código de
    /// barras, com vencimento, valores e data do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoJ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        /// <summary>
        /// Positions 18–61, space-padded on the right. In a J-52 line these same positions start
        /// with the 52 identifier instead.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoCedente;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDeVencimento;
        /// <summary>
        /// Each amount is zero-padded to 15 characters after TwoDecimalsConverter: nominal value at
        /// 100–114, discount at 115–129, fine plus interest at 130–144 and payment at 153–167.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorNominalDoTitulo;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDescontoMaisAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorMultaMaisJuros;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        /// <summary>
        /// Positions 168–182. This is the only field here that uses FiveDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoCliente;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaMoeda = "09";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Positions 231–240. An empty value is written as ten spaces.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
