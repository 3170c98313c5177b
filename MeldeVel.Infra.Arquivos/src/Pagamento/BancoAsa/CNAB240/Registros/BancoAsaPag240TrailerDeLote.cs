/*
 * Maps the line that closes a lot onto 240 fixed columns through FileHelpers in declaration order.
 * Its record count and totals sit in columns 18-65, and the rest of the line up to 230 is blank.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros
{
    /// <summary>
    /// Trailer de lote do CNAB 240 de pagamentos do Banco ASA: fecha o lote com a quantidade de registros
    /// e a soma dos valores.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaPag240TrailerDeLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "594";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "5";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Columns 18-23 hold a six-digit int, so at most 999999 records fit.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeRegistrosDoLote;
        /// <summary>
        /// Columns 24-41 are kept as raw text with no converter, unlike
        /// SomatorioDeQuantidadeDeMoedas in 42-59. The caller must scale these digits itself.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')] public string SomatoriaDosValores;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal SomatorioDeQuantidadeDeMoedas;
        /// <summary>
        /// Columns 60-65.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumeroAvisoDeDebito;
        [FieldFixedLength(165)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigosDasOcorrenciasParaRetorno;
    }
}
