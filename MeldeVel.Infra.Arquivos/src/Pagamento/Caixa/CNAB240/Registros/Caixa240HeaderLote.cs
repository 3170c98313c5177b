/*
 * Lays out the header line that opens each lote in a Caixa CNAB 240 payment file, as a FileHelpers
 * fixed-length record mapped in field declaration order. Record type "1" and the lote number in
 * columns 4 to 7 tie it to the details and the trailer that follow with the same number. It
 * carries the operation, service and launch form, then the paying company's inscription,
 * agreement, account, name, notice message and address. The widths total exactly 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros
{
    /// <summary>
    /// Header de lote do CNAB 240 de pagamentos da Caixa: abre cada lote com o tipo de serviço, a forma
    /// de lançamento e os dados da empresa pagadora.
    /// </summary>
    [FixedLengthRecord]
    public class Caixa240HeaderLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "104";
        /// <summary>
        /// Must match the LoteDeServico of every detail and trailer in this lote. Nothing here
        /// enforces that; the caller keeps the numbers in step.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeOperacao = "C";
        /// <summary>
        /// The service type and launch form are ints two columns wide (10 to 11 and 12 to 13), so a
        /// value such as 3 is written as "03".
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeServico;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int FormaDeLancamento;
        /// <summary>
        /// Defaults to "046" for the lote layout, while the file header defaults its own layout
        /// version to "089"; the two are separate fields.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoLote = "046";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaooDaEmpresa;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoConvenioNoBanco;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeCompromisso;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeCompromisso;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string ParametroTransmissao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        /// <summary>
        /// Forty columns (103 to 142) of left-aligned free text between the company name and the
        /// address.
        /// </summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string MensagemAviso1;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Endereco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Numero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        /// <summary>
        /// Eight columns zero-padded on the left, so a postal code given without its leading zero
        /// regains it.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Uf;
        /// <summary>
        /// Two zero-padded columns (223 to 224) sit just before the final padding and the ten
        /// occurrence columns.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IndicativoDeFormaDePagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
