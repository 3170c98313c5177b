/*
 * Maps the file header line of a BTG DDA CNAB 240 file onto FileHelpers fixed-width fields that
 * add up to 240 characters. Initializers preset the bank code, lote zero, record type 0, the
 * layout version and the density, so an instance created in code already carries them. Reading a
 * line replaces these defaults with whatever the file contains.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoBTG.CNAB240.Registros
{
    /// <summary>
    /// Header de arquivo do retorno de DDA do BTG em CNAB 240: a empresa, a conta e a data e hora
    /// da geração.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBancoBTGRegistroHeaderArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "208";
        /// <summary>
        /// Lote 0 is written as 0000. In this set of records the file header uses 0 and the file
        /// trailer uses 9999, while the lote header, details and lote trailer carry the lote
        /// number.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico = 0;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDoConvenioNoBanco;
        /// <summary>
        /// The agency is zero-padded to five digits, and its check digit sits in the one-character
        /// field after it.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoDaRemessaOuRetorno;
        /// <summary>
        /// Date and time stay as zero-padded digit strings of eight and six characters, and nothing
        /// here parses or checks them.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string HoraDaGeracao;
        /// <summary>
        /// Six zero-padded digits, so sequence 42 is written as 000042.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoArquivo;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string VersaoDoLayoutDoArquivo = "089";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DensidadeDoArquivo = "01600";
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoBanco;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoEmpresa;
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        /// <summary>
        /// The last ten positions, 231 to 240, hold the occurrence codes.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOcorrencia;
    }
}
