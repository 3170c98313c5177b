/*
 * Maps a Sicoob CNAB 240 payment detail line of segment A to a FileHelpers fixed-width record,
 * with fields in declaration order equal to position order. The widths sum to exactly 240.
 * Positions 1–14 (bank, lot, record type 3, sequence, segment letter) follow the same layout as
 * the other Sicoob segments, so a reader can tell them apart by position 14. Defaults cover the
 * constant parts: bank 756, type 3, segment A, currency BRL and notice 0.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento A do CNAB 240 de pagamentos do Sicoob: crédito em conta, DOC, TED e Pix por dados
    /// bancários, com o favorecido, a data e o valor do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoA
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        /// <summary>
        /// An int zero-padded to 4 positions, so lot 1 becomes 0001 and no lot above 9999 fits. The
        /// sequence below works the same way in 5 positions, so 7 becomes 00007.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "A";
        /// <summary>
        /// One position only, so the movement type must be a single digit from 0 to 9.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int CodigoCamaraCompensacao;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaDoFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoVerificadorDaAgenciaDoFavorecido;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaCorrenteDoFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoVerificadorDaContaDoFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string NumeroVerificadorDaAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoNaEmpresa;
        /// <summary>
        /// Positions 94–101, written as two-digit day, two-digit month and four-digit year with no
        /// separators.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDePagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "BRL";
        /// <summary>
        /// Positions 105–119 use FiveDecimalsConverter. The payment value at 120–134 uses
        /// TwoDecimalsConverter. Each converter's text is then zero-padded on the left to 15
        /// characters.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal QuantidadeDaMoeda;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        /// <summary>
        /// Unlike DataDePagamento, this date is a plain string. The caller must supply it already
        /// formatted, and an empty value is written as 00000000.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataRealDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorRealDoPagamento;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDoc;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeComplementar;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido = "0";
        /// <summary>
        /// Positions 231–240. An empty value is written as ten spaces.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasParaRetorno;
    }
}
