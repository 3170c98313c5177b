/*
 * Defines the type-0 file header line that FileHelpers reads and writes, 240 columns in field
 * order. Every Brancos field is left unset and written as spaces. The literal defaults supply
 * batch 0000, record type 0, layout 081 and the bank name, so a caller fills only the company,
 * account and generation data.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros
{
    /// <summary>
    /// Header de arquivo do SISPAG CNAB 240 do Itaú: empresa, conta, data e hora da geração.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixHeaderArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        /// <summary>
        /// Held as a string literal, unlike the int batch number of the detail records, so the
        /// header's batch column needs no input from the caller.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoLote = "0000";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoArquivo = "081";
        /// <summary>
        /// A one-digit int at column 18, followed by the 14-character registration number at
        /// columns 19 to 32.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        /// <summary>
        /// Twelve zero-padded characters at columns 59 to 70, with a single space on each side that
        /// separates it from the agency and from Dac.
        /// </summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaCorrente;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Dac;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco = "BANCO ITAU SA";
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos5;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoArquivoRemessaRetorno;
        /// <summary>
        /// Date and time are preformatted strings of 8 and 6 characters, at columns 144 to 151 and
        /// 152 to 157. Neither is filled in here, so both stay zeros unless the caller sets them.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string HoraDaGeracao;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string Zeros1;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DensidadeDeGravacao;
        /// <summary>
        /// 69 trailing spaces take the line from column 172 to 240.
        /// </summary>
        [FieldFixedLength(69)][FieldAlign(AlignMode.Left, ' ')] public string Brancos6;
    }
}
