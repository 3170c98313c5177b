/*
 * Maps the A segment, the detail line that holds one transfer or credit payment: the favoured
 * party's bank account, name, document number, date and amount. It shares Lote1 with the B and B
 * Pix segments, and all three carry the same bank, lot, type, sequence and segment columns at
 * positions 1 to 14. Unlike the other dates in these records, DataDePagamento is a DateTime
 * handled by the ddMMyyyy date converter, and the amounts go through the shared decimal
 * converters.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento A do CNAB 240 de pagamentos do HSBC (269): crédito em conta, DOC, TED e Pix por dados
    /// bancários, com o favorecido, a data e o valor do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoA
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// Five zero-filled digits, 9 to 13, so the third line of a lot is written 00003.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "A";
        /// <summary>
        /// TipoDeMovimento sits at position 15 and CodigoDeInstrucaoParaMovimento at 16 to 17, both
        /// as zero-padded ints, so 0 is written as 0 and 00.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoDeInstrucaoParaMovimento;
        /// <summary>
        /// A three-digit code at positions 18 to 20, zero-filled, so 7 is written 007.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int CodigoCamaraCompensacao;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string FavorecidoBanco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string FavorecidoAgencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoAgenciaDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string FavorecidoConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoContaDigito;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoAgenciaContaDigito;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoCliente;
        /// <summary>
        /// Parsed and written with the ddMMyyyy pattern: day, month and four-digit year make eight
        /// characters that fill positions 94 to 101 exactly.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDePagamento;
        /// <summary>
        /// The currency code is preset to BRL in three left-aligned columns, 102 to 104.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "BRL";
        /// <summary>
        /// QuantidadeDaMoeda (105 to 119) and ValorPagamento (120 to 134) are 15 columns each.
        /// FiveDecimalsConverter and TwoDecimalsConverter set their text, not FileHelpers' default
        /// formatting.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumentoBanco;
        /// <summary>
        /// Plain text, not a DateTime, so no date parsing runs for it; an empty string is
        /// zero-padded to eight characters when written.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataPagamentoRet;
        /// <summary>
        /// The actual amount, at positions 155 to 169, uses the same converter as ValorPagamento.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorRealDoPagamento;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        /// <summary>
        /// Three purpose codes share positions 218 to 226: two columns for DOC, five for TED and
        /// two complementary, all left-aligned text.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDoc;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeComplementar;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Preset to 0 at position 230; the ten occurrence columns after it end the line at 240.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido = "0";
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciaRetorno;
    }
}
