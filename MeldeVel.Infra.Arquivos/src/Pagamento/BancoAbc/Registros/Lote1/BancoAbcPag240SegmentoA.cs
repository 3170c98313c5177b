/*
 * A 240-column FileHelpers record read in declaration order. Lot and sequence are ints and the
 * payment date is a DateTime, so those columns are parsed on read while most others stay text. The
 * scheduled payment date and value come first. The real date and value follow further on as a
 * separate pair, so the two can differ on the same line.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote1
{
    /// <summary>
    /// Segmento A do retorno do CNAB 240 de pagamentos do Banco ABC (246): favorecido, data, valor e ocorrências.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoA
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "246";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "A";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Camara;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaFavorecido;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoContaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaContaFavorecido;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        /// <summary>
        /// This date is parsed with the ddMMyyyy pattern. FieldNullValue turns an empty field into
        /// the date set in the attribute instead of failing the read, so that date means no payment
        /// date was given.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")][FieldNullValue(typeof(DateTime), "1900-01-01")] public DateTime DataDoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "BRL";
        /// <summary>
        /// The quantity uses FiveDecimalsConverter, while the payment values use
        /// TwoDecimalsConverter. The two kinds of amount are therefore not read the same way.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        /// <summary>
        /// Unlike DataDoPagamento, the real payment date is eight characters of text, so an empty
        /// value stays empty and nothing is parsed.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataRealDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorRealDoPagamento;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDoc;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeComplementar;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Aviso;
        /// <summary>
        /// Occurrence codes fill the last ten columns, 231 to 240, as a single string.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
