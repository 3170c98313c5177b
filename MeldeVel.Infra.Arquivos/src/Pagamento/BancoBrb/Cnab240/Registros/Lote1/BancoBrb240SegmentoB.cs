/*
 * Defines the segment B detail line for bank "070" in a CNAB 240 batch, carrying beneficiary
 * registration, address and document amounts as a FileHelpers fixed-width record. Field order is
 * column order, and the widths total 240 characters, so changing any width moves all later
 * columns. Bank code, record type "3" and segment "B" come preset.
 */
using MeldeVel.Infra.Arquivos.Conversores;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrb.Cnab240.Registros.Lote1
{
    [FixedLengthRecord]
    public class BancoBrb240SegmentoB
    {
        [FieldFixedLength(3)][CampoObrigatorio] public string CodigoDoBanco = "070";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][CampoObrigatorio] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;

        /// <summary>
        /// Columns 1 to 13 have the same layout as in segment A, and the preset letter in column 14
        /// is what tells the two record kinds apart.
        /// </summary>
        [FieldFixedLength(1)][CampoObrigatorio] public string Segmento = "B";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumerodaInscricaoDoFavorecido;
        /// <summary>
        /// Has no FieldAlign, so FileHelpers applies its default left alignment with space padding.
        /// </summary>
        [FieldFixedLength(30)] public string EnderecoDoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroDoFavorecido;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string ComplementoDoFavorecido;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string BairroDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CidadeDoFavorecido;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, '0')] public string CepDoFavorecido;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string EstadoDoFavorecido;
        /// <summary>
        /// The date converter already produces exactly eight characters, so the '0' left alignment
        /// never adds padding here.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, '0')][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public System.DateTime DataVencimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDocumento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDesconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, ' ')] public string DocumentoFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, '0')] public string AvisoFavorecido;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, '0')] public string Centralizadora;
        /// <summary>
        /// Takes the final eight columns, 233 to 240.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, '0')] public string CodigoIspb;
    }
}
