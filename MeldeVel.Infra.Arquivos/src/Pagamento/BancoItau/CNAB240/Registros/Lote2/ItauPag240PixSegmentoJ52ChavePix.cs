/*
 * Maps the Pix form of the J-52 line. It is identical to the other J-52 record through position
 * 131, the payer and beneficiary. Then come a 79-position key or URL at 132–210 and a 30-position
 * TxId at 211–240, where the other record has guarantor data and blanks. Neither record has an
 * Ocorrencias field, and both carry J and 52 in the same places, so which shape a line holds
 * cannot be told from those markers alone.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J-52 de Pix do SISPAG CNAB 240 do Itaú: pagador, beneficiário, chave ou URL e TXID do QR Code.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoJ52ChavePix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoRegistro = "52";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoPagador;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoPagador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoPagador;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoBeneficiario;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoBeneficiario;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBeneficiario;
        /// <summary>
        /// Occupies 132–210, the positions the other J-52 record gives to the guarantor's type,
        /// number and name.
        /// </summary>
        [FieldFixedLength(79)][FieldAlign(AlignMode.Left, ' ')] public string LinkUrlPix;
        /// <summary>
        /// Ends exactly at position 240, so no filler follows.
        /// </summary>
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string TxId;
    }
}
