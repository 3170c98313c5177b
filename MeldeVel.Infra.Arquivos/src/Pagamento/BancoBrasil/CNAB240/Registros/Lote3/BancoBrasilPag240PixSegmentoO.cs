/*
 * Maps one 240-column segment O detail line for FileHelpers, which pays a bill by its 44-column
 * barcode. Fields follow declaration order and add up to 240. Both dates are DateTime values
 * formatted as ddMMyyyy, unlike segment J, which keeps its dates as strings.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote3
{
    /// <summary>
    /// Segmento O do CNAB 240 de pagamentos do Banco do Brasil: contas de concessionárias e tributos com código
    /// de barras.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixSegmentoO
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "O";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaInstrucaoDeMovimento;
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaConcessionariaOuOrgaoPublico;
        /// <summary>
        /// The due date and the payment date take eight columns each, 92 to 99 and 100 to 107.
        /// Unset values are written as DateTime.MinValue in that format.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoVencimento;
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoBanco;
        /// <summary>
        /// Sixty-eight blank columns, 163 to 230, which leave the return codes in the last ten
        /// columns.
        /// </summary>
        [FieldFixedLength(68)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigosDasOcorrenciasParaRetorno;
    }
}
