/*
 * Maps one detail line of a 183-column fixed-length layout for FileHelpers, which handles the
 * fields in declaration order. The widths add up to 183, not 240. Payer and counterparty each take
 * the same run of fields: agency, account, account type, and a registration number split into
 * root, branch and check digits.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Bradesco183.Registros
{
    /// <summary>
    /// Detalhe do arquivo de pagamentos Bradesco de 183 posições: uma transferência, com a conta e
    /// a inscrição (raiz, filial e controle) do pagador e da contraparte, a modalidade e o valor.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradesco183Registro1
    {
        /// <summary>
        /// There is no alignment attribute here because the default "1" fills its single column
        /// exactly.
        /// </summary>
        [FieldFixedLength(1)] public string IdentificacaoDoRegistro = "1";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaConta;
        /// <summary>
        /// Holds only the root of the registration number, right-aligned with zeros in nine
        /// columns. An eight-digit root such as 12345678 becomes 012345678, and Filial and Controle
        /// hold the rest.
        /// </summary>
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string CpfCnpj;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string Filial;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string Controle;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoContraparte;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaContraparte;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string ContaContraparte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDaContaContraparte;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string CpfCnpjContraparte;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string FilialContraparte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string ControleContraparte;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Modalidade;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTitulo;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string Identificador;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string Observacao;
        [FieldFixedLength(26)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
    }
}
