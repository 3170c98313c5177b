/*
 * Defines the type-9 file trailer, with batch 9999, as 240 FileHelpers columns. Only the two
 * counts need input from the caller.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros
{
    /// <summary>
    /// Trailer de arquivo do SISPAG CNAB 240 do Itaú: quantidades de lotes e de registros.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixTrailerDoArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoLote = "9999";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "9";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Six-digit zero-padded counts at columns 18 to 23 and 24 to 29, so three batches are
        /// written as 000003. Nothing here computes them.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int TotalDaQuantidadeDeLotes;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int TotalDaQuantidadeDeRegistros;
        [FieldFixedLength(211)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
