/*
 * Maps the first line of a Safra supplier-payment remittance to a 400-character fixed-width record
 * that FileHelpers reads and writes, laying the public fields out in declaration order. The widths
 * add up to exactly 400 (1+1+7+2+15+5+8+7+30+3+15+6+1+1+5+287+6), so changing a width or moving a
 * field shifts every later position. Fields with initializers carry constant literals. The others
 * start null or default until they are assigned.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Header da remessa de pagamentos a fornecedores do Safra em 400 posições: agência, conta e nome do
    /// cliente, data da gravação e número do arquivo.
    /// </summary>
    [FixedLengthRecord]
    public class SafraPagamentosHeaderRemessaCnab400
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeArquivo = "1";
        [FieldFixedLength(7)][FieldAlign(AlignMode.Left, ' ')] public string LiteralDoArquivo = "REMESSA";
        /// <summary>
        /// Both service fields take their values from TipoDeServicoSafraCnb400 when the object is
        /// created. CodigoDoServico is zero-padded on the left to 2 characters and LiteralDoServico
        /// is space-padded on the right to 15.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoServico = TipoDeServicoSafraCnb400.CodigoServicoFornecedor;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string LiteralDoServico = TipoDeServicoSafraCnb400.IdentServicoFornecedor;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string CodigoAgenciaCliente;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string NumeroConta;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeCliente;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoBanco = "422";
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NomeBanco = "BANCO SAFRA";
        /// <summary>
        /// Six characters with a two-digit year (ddMMyy). On read, an empty field gets
        /// DateTime.MinValue through FieldNullValue instead of being parsed.
        /// </summary>
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataGravacao;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string IndentCnpjCpf;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string ValidaTrailler;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumArquivo;
        [FieldFixedLength(287)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// A zero-padded string, so a sequence of "1" is written as 000001.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumSequencial;
    }
}
