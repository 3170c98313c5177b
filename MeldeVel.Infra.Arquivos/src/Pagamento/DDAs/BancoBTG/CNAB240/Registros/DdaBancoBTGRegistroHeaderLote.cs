/*
 * Maps the lote header line of a BTG DDA CNAB 240 file, record type 1 with company, account and
 * address data, as FileHelpers fixed-width fields summing to 240 characters. Sequencia is marked
 * FieldHidden, so the engine neither reads it from the line nor writes it, and it exists only in
 * memory for the code that processes the records.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoBTG.CNAB240.Registros
{
    /// <summary>
    /// Header de lote do retorno de DDA do BTG em CNAB 240: a empresa pagadora e a conta do lote.
    /// </summary>
    [FixedLengthRecord]
    public class DdaBancoBTGRegistroHeaderLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "208";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        /// <summary>
        /// Like the other initialised fields, this default only matters when a record is created in
        /// code, because reading a line overwrites it.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeOperacao = "I";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeServico;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int FormaDeLancamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoLote = "046";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CodigoConvenioNoBanco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgencia;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaCorrente;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoContaCorrente;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Dac;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string MensagemAviso1;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Endereco;
        /// <summary>
        /// The address number is zero-padded on the left, so 12 becomes 00012, while the text
        /// fields around it are space-padded on the right.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Numero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Uf;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IndicativoDeFormaDePagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// Positions 231 to 240, after six blanks at 225 to 230.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
        /// <summary>
        /// Left out of the 240 characters, so its value comes only from code that sets it after
        /// reading.
        /// </summary>
        [FieldHidden] public int Sequencia;
    }
}
