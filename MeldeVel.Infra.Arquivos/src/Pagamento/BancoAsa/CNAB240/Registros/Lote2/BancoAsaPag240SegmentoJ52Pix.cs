using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J-52 do CNAB 240 de pagamentos do Banco ASA para Pix QR Code: pagador, beneficiário, a URL
    /// ou chave do QR Code e o TXID.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaPag240SegmentoJ52Pix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "594";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoRegistroOpcional = "52";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoPagador;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoPagador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoPagador;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoBeneficiario;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoBeneficiario;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBeneficiario;
        [FieldFixedLength(79)][FieldAlign(AlignMode.Left, ' ')] public string LinkUrlPix;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string TxId;

        /// <summary>
        /// Same position as LinkUrlPix, under the name other callers use.
        /// </summary>
        public string ChavePix { get => LinkUrlPix; set => LinkUrlPix = value; }
    }
}
