/*
 * Describes the detail segment D of a remittance file, one line per cheque, as a 240-character
 * fixed-width FileHelpers record. It carries the same bank, batch and account block as the
 * headers, then the issuer's data, two dates, the CMC7 line, the cheque value and the sender's own
 * reference. Bank code, record type 3, segment letter D and the occurrence code are preset. Every
 * other field starts null or zero.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240SegmentoD
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Banco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        /// <summary>
        /// Record type sits at offset 7 and the segment letter at offset 13. These are the
        /// positions the return reader tests to recognise a segment D.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// Zero-padded to five digits, so the third record of a batch is written as "00003".
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string SequencialRegistroLote;
        /// <summary>
        /// Has no FieldAlign, so FileHelpers applies its default alignment. With a width of one and
        /// the value "D", no padding occurs.
        /// </summary>
        [FieldFixedLength(1)] public string Segmento = "D";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Movimento;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricao;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Convenio;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Zeros;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string Zeros2;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string DigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeEmitente;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoInscricaoEmitente;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumInscricaoEmitente;
        /// <summary>
        /// These dates are plain strings that are only zero-padded, unlike the DateTime in the file
        /// header. Whatever text is assigned is written as given.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataMovimento;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataBoa;
        /// <summary>
        /// Zero-padded on the left to 30 characters. The return reader takes the cheque number from
        /// a six-character slice starting at offset 13 of the CMC7 text.
        /// </summary>
        [FieldFixedLength(30)][FieldAlign(AlignMode.Right, '0')] public string Cmc7;
        /// <summary>
        /// The TwoDecimalsConverter from Conversores turns the decimal into and out of this
        /// 18-character slice, and its text format is defined there.
        /// </summary>
        [FieldFixedLength(18)][FieldConverter(typeof(TwoDecimalsConverter))][FieldAlign(AlignMode.Right, '0')] public decimal ValorCheque;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string Envelope;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        /// <summary>
        /// Preset six-digit code that is written unless the caller replaces it.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string Ocorrencia = "000040";
        /// <summary>
        /// Left-aligned free text. The return reader trims it to obtain the cheque code.
        /// </summary>
        [FieldFixedLength(24)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string Brancos5;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string FormaEntradaDeDados;
    }
}
