/*
 * Lays out the 240-character segment B line that carries the beneficiary's registration number and
 * address, field by field in write order. Segment letter B alone does not separate it from the Pix
 * key record, which shares positions 1–14 and 18–32. Only positions 15–17 differ: blanks here, the
 * key type there.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento B do SISPAG CNAB 240 do Itaú: inscrição e endereço do favorecido.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoB
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Single digit at position 18; an int of 10 or more cannot fit the one position.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        /// <summary>
        /// Zero-filled on the left to 14 digits, so an 11-digit number such as 12345678901 is
        /// written as 00012345678901.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumerodaInscricaoDoFavorecido;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string EnderecoDoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroDoFavorecido;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string ComplementoDoFavorecido;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string BairroDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CidadeDoFavorecido;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CepDoFavorecido;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string EstadoDoFavorecido;
        /// <summary>
        /// Positions 128–227, the same 100-position slot where the Pix key record puts ChavePix.
        /// </summary>
        [FieldFixedLength(100)][FieldAlign(AlignMode.Left, ' ')] public string EmailDoFavorecido;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
