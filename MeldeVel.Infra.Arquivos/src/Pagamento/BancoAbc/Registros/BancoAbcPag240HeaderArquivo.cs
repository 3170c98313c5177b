/*
 * FileHelpers maps this record field by field in declaration order, with widths that add up to a
 * 240-column line. Bank code, lot 0000 and record type 0 are preset, so a header written from a
 * new instance already carries them. Every other field has to be filled by the caller, and
 * right-aligned fields are zero-padded on the left when written.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros
{
    /// <summary>
    /// Header de arquivo do CNAB 240 de pagamentos do Banco ABC (246): empresa, conta e código de remessa ou
    /// retorno.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240HeaderArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "246";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoLote = "0000";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Convenio;
        /// <summary>
        /// The branch is zero-padded to five columns, so 123 is written as 00123. Its check digit
        /// sits alone in the next column, and the combined branch-and-account digit comes after the
        /// account.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgencia;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// This single column in position 143 tells a remittance from a return. The generation date
        /// and time that follow are eight and six characters of text and are not converted here, so
        /// the caller must format them.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoArquivoRemessaRetorno;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string HoraDaGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoArquivo;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string VersaoDoLayout;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DensidadeDeGravacao;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoBanco;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoEmpresa;
        [FieldFixedLength(29)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
    }
}
