/*
 * Maps the lot header line (record type 1) for lots using layout 030, which FileHelpers reads and
 * writes as 240 fixed positions. It has no sequence number; positions 9–16 hold the operation type
 * C, the payment type, the payment form and the layout code 030 instead. The company's
 * registration comes next, then its agency and account (53–72), name, purpose and address block,
 * with Ocorrencias at the end. Apart from the preset constants, the caller fills every field.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Header de lote de layout 030 do SISPAG CNAB 240 do Itaú (títulos, concessionárias e tributos).
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixHeaderDoLoteV30
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        /// <summary>
        /// Record type 1 marks a lot header, while every segment record in these lots has 3 at the
        /// same position 8.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeOperacao = "C";
        /// <summary>
        /// Two-digit ints at 10–11 and 12–13; values above 99 do not fit their width.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDePagamento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int FormaDePagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoLote = "030";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string IdentificacaoDoLancamento;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// The agency at 53–57 and the account at 59–70 are zero-filled and separated by single
        /// blanks at 58 and 71; Dac, the single position at 72, follows the account.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Dac;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDoLote;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string HistoricoDeContaCorrente;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string EnderecoDaEmpresa;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Numero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        /// <summary>
        /// Zero-filled on the left, so a CEP given with fewer than 8 digits gains leading zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Estado;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, ' ')] public string Brancos5;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
