/*
 * Maps the Pix variant of the J-52 record. Columns 1 to 131 follow the plain J-52 layout for the
 * payer and beneficiary, but the guarantor block and the trailing blanks are replaced by the QR
 * Code URL or key and its TXID. It has no occurrence column, so the TXID ends the line at 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J-52 de Pix do CNAB 240 de pagamentos do HSBC (269): pagador, beneficiário, URL ou chave e TXID
    /// do QR Code.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoJ52Pix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// An int, so the caller passes a number and zero padding gives five digits; the plain J-52
        /// holds this as a string.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Preset to "00" at positions 16 to 17, where the plain J-52 has the int TipoDeMovimento.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeMovimento = "00";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoRegistroOpcional = "52";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoPagador;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoPagador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoPagador;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoBeneficiario;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoBeneficiario;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBeneficiario;
        /// <summary>
        /// 79 left-aligned columns, 132 to 210, hold the URL or key.
        /// </summary>
        [FieldFixedLength(79)][FieldAlign(AlignMode.Left, ' ')] public string LinkUrlPix;
        /// <summary>
        /// The TXID here has 30 columns, 211 to 240, against 35 in the B Pix segment.
        /// </summary>
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string TxId;
    }
}
