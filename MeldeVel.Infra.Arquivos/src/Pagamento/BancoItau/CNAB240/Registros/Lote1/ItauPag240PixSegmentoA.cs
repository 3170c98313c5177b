/*
 * Maps one 240-character segment A detail line of a CNAB 240 payment file onto public fields,
 * which FileHelpers writes and reads in declaration order at the fixed widths given. Values that
 * are the same on every line start preset: bank 341, record type 3, segment A, currency REA and
 * notice 0. All other fields are filled by the caller before writing. The widths add up to exactly
 * 240, so widening or adding a field means shrinking another, or every later field shifts.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento A do SISPAG CNAB 240 do Itaú: crédito em conta, DOC, TED e Pix por dados bancários.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoA
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        /// <summary>
        /// An int zero-filled to 4 positions (4–7), so lot 1 is written as 0001; a lot number above
        /// 9999 does not fit the width.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// Zero-filled to 5 positions at 9–13, so record 7 becomes 00007.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "A";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        /// <summary>
        /// Camara and BancoFavorecido start empty here, unlike the nota fiscal form of segment A,
        /// so the caller must set both.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Camara;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        /// <summary>
        /// Dates are plain strings the caller formats beforehand; a value shorter than 8 is
        /// zero-filled on the left, so a 7-character date gains one leading zero.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaMoeda = "REA";
        /// <summary>
        /// ISPB (105–112) and Zeros1 (113–119) together fill the 15 positions that the nota fiscal
        /// form of segment A uses for a single zero field.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoIspb;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string Zeros1;
        /// <summary>
        /// Written at positions 120–134 through TwoDecimalsConverter, and whatever that converter
        /// produces must fit those 15 positions.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeContaPix;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataEfetiva;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorEfetivo;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDetalhe;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string NumeroNota;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricao;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDocStatusFuncionario;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Aviso = "0";
        /// <summary>
        /// Ocorrencias takes the last ten positions, 231–240, in every record here that has the
        /// field.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
