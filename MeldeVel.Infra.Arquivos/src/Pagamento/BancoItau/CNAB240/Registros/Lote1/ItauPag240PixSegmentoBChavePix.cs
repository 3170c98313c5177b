/*
 * Maps the Pix key form of segment B for FileHelpers, a 240-character line whose first 14
 * positions match every other detail record here. It replaces the address block of the other
 * segment B with TxId (33–62), a 65-position message (63–127) and the key itself (128–227). It
 * keeps the registration fields at 18–32 and Ocorrencias at 231–240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento B de Pix do SISPAG CNAB 240 do Itaú: tipo e valor da chave Pix do favorecido.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoBChavePix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        /// <summary>
        /// Positions 15–17 are blanks in the address form of segment B, so this field is what tells
        /// the two apart.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoChavePix;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumerodaInscricaoDoFavorecido;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string TxId;
        [FieldFixedLength(65)][FieldAlign(AlignMode.Left, ' ')] public string Mensagem;
        [FieldFixedLength(100)][FieldAlign(AlignMode.Left, ' ')] public string ChavePix;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
