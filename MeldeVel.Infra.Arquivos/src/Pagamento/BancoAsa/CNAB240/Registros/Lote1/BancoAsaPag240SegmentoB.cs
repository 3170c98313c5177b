/*
 * Maps one 240-character segment B detail line to public fields, which FileHelpers reads and
 * writes by position in declaration order. The first 14 characters are the header every detail
 * segment here shares: bank code, batch, record type, sequence in the batch and segment letter.
 * After them come the payee's registration, address, due date and amounts. The widths add up to
 * exactly 240, so changing a width or moving a field shifts every later column.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento B do CNAB 240 de pagamentos do Banco ASA: complemento do segmento A com a inscrição e o
    /// endereço do favorecido.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaPag240SegmentoB
    {
        /// <summary>
        /// Initializers supply the constant columns, so a new instance already carries them and the
        /// caller sets only the batch and sequence numbers.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "594";
        /// <summary>
        /// Ints are zero-padded to their width: batch 1 is written as 0001, and sequence 12 becomes
        /// 00012 in the 5-digit column below.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        /// <summary>
        /// A string field left null is written as an empty value padded to its width, so Brancos1
        /// comes out as three spaces at columns 15-17.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoFavorecido;
        /// <summary>
        /// Right-aligned with zeros, so an 11-digit registration is written with three leading
        /// zeros to fill 14 characters.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoFavorecido;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Endereco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroDoLocal;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string ComplementoDoLocal;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Bairro;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string SiglaDoEstado;
        /// <summary>
        /// When this column is empty on read, FileHelpers assigns the null value given here, the
        /// earliest DateTime, instead of converting the text. Otherwise the date occupies 8 digits
        /// in the order day, month, year.
        /// </summary>
        [FieldFixedLength(8)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public DateTime DataDoVencimento;
        /// <summary>
        /// The 15-character width and the zero padding come from the attributes, and the decimal's
        /// text comes from TwoDecimalsConverter. The four amounts that follow use the same scheme.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDocumento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDesconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOuDocumentoDoFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido = "0";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoUgSiape;
        /// <summary>
        /// CodigoIspb ends at column 240, and when left null it is written as eight zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoIspb;
    }
}
