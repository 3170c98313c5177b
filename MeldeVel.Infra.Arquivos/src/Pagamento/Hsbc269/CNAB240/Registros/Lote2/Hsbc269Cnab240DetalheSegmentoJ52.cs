/*
 * Maps the J-52 record, an optional J-type detail line that names the payer, the beneficiary and
 * the guarantor with their registration types and numbers. It carries segment J like the J
 * segment, and the preset "52" at positions 18 to 19 is what marks it as this record. Each party
 * block is one type digit, a 15-digit number and a 40-column name.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J-52 do CNAB 240 de pagamentos do HSBC (269): pagador, beneficiário e sacador avalista do título.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoJ52
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// Here the lot and sequence fields are named CodigoDoLote and NumeroSequencialDoRegistro,
        /// but they sit at the same positions, 4 to 7 and 9 to 13, as in the J segment.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Two zero-filled columns, 16 to 17, after one blank at 15; an int 0 is written 00.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoRegistroOpcional = "52";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoInscricaoSacado;
        /// <summary>
        /// Numbers are zero-filled on the left across 15 columns, so a 14-digit registration gets
        /// one leading zero. The payer block spans 20 to 75 and the beneficiary block 76 to 131.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoSacado;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeSacado;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoInscricaoCedente;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoCedente;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeCedente;
        /// <summary>
        /// The guarantor fields sit at 132 to 187, leaving 53 blank columns to reach 240.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoSacador;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoSacador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoSacador;
        [FieldFixedLength(53)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
