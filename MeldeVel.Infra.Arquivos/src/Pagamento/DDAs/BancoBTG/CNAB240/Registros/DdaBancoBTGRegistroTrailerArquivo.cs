/*
 * Maps the closing line of a BTG DDA CNAB 240 file, record type 9 on lote 9999, which holds the
 * counts of lotes, records and accounts as fixed-width fields filling 240 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoBTG.CNAB240.Registros
{
    /// <summary>
    /// Trailer de arquivo do retorno de DDA do BTG em CNAB 240.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBancoBTGRegistroTrailerArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "208";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico = 9999;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "9";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Counts are six zero-padded digits, so 3 lotes are written as 000003;
        /// QuantidadeDeContasParaConciliacao stays a string and is not parsed.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeLotesNoArquivo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeRegistrosNoArquivo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeDeContasParaConciliacao;
        [FieldFixedLength(205)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
