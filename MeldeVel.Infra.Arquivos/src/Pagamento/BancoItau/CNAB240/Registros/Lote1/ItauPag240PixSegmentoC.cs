/*
 * Defines the 240-character segment C line for FileHelpers. It holds five amounts at 18–92, a
 * substitute agency and account at 93–112, and the INSS amount at 113–127. Every amount is a
 * 15-position field passed through TwoDecimalsConverter, so each converted amount must fit 15
 * positions. Unlike segments A, B and F, it has no Ocorrencias field; the last 113 positions
 * (128–240) are one filler field.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento C do SISPAG CNAB 240 do Itaú: deduções, acréscimos e conta substituta do pagamento.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoC
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "C";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Fifteen positions each, starting at 18: IR 18–32, ISS 33–47, IOF 48–62, other deductions
        /// 63–77 and other additions 78–92.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoIr;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoIss;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoIof;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeOutrasDeducoes;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeOutrosAcrescimos;
        /// <summary>
        /// The agency at 93–97 is zero-filled, then comes one check digit at 98; the account at
        /// 99–110 is zero-filled, then its digit at 111 and a combined digit at 112.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaSubstituta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaSubstituta;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaSubstituta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoContaSubstituta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaContaSubstituta;
        /// <summary>
        /// Placed after the substitute account rather than next to the other amounts, at positions
        /// 113–127.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoInss;
        [FieldFixedLength(113)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
