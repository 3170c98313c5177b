/*
 * Maps the J-52 complement of the Sicoob CNAB 240 payment lot to a 240-character FileHelpers
 * record naming the payer, beneficiary and guarantor of a bank slip. It uses segment letter J like
 * Sicoob240SegmentoJ and is told apart by IdentificacaoRegistroOpcional, which defaults to 52 at
 * positions 18–19. Fields follow declaration order, and the widths sum to 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J-52 do CNAB 240 de pagamentos do Sicoob: complemento do segmento J com pagador,
    /// beneficiário e sacador avalista do boleto.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoJ52
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        /// <summary>
        /// Named differently from LoteDeServico in the other segments, but it occupies the same
        /// positions, 4–7.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        /// <summary>
        /// Position 15 is blank here, while segment J puts the movement type there. The movement
        /// code keeps positions 16–17 in both.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigodeMovimentoDeRemessa;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoRegistroOpcional = "52";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoPagador;
        /// <summary>
        /// Each inscription takes 15 zero-padded positions, so a 14-digit CNPJ gets one leading
        /// zero. The three parties take 20–75, 76–131 and 132–187.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoPagador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoPagador;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoBeneficiario;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoBeneficiario;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBeneficiario;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDoSacador;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoSacador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoSacador;
        [FieldFixedLength(53)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
