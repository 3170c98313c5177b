/*
 * Maps one 400-column detail line of the Safra payment remittance onto a FileHelpers fixed-length
 * record. FileHelpers lays the fields out in declaration order, so each width fixes where the next
 * field starts; the widths here add up to exactly 400, ending with the six-digit sequence in
 * columns 395-400. Dates take six ddMMyy columns, and the 13-column amounts go through
 * TwoDecimalsConverter. Right-aligned fields are zero-filled on the left, and left-aligned fields
 * are space-filled on the right.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Detalhe de pagamento de boleto, concessionária ou tributo com código de barras da remessa do Safra em 400
    /// posições.
    /// </summary>
    [FixedLengthRecord]
    public class Safra400DetalhePagamentoBoleto
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumInscricao;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string CodAgencia;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string CodigoFornecedor;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string NumCompromisso;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDocumento;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(17)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumeroCompromisso;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOperacao;
        /// <summary>
        /// An int padded to two digits, so occurrence 2 is written as "02" in columns 109-110.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoOcorrencia;
        /// <summary>
        /// Columns 111-116 in ddMMyy. When the columns are blank on read, the field gets the
        /// FieldNullValue 0001-01-01, which is DateTime.MinValue.
        /// </summary>
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataVencimento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoDestino;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string AgenciaPagamentos;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAbatimento;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeFornecedor;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        /// <summary>
        /// Forty-four columns, 216-259, holding the bar code as text; a shorter value is padded
        /// with spaces on the right.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal JurosMoraMulta;
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataPagamento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAutorizadoPag;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string Moeda;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoPortadorBloqueto;
        [FieldFixedLength(96)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        /// <summary>
        /// Counter in columns 395-400, so record 1 becomes "000001".
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumSequencial;
    }
}
