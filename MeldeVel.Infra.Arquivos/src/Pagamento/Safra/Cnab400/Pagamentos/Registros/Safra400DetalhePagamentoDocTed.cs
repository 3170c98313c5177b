/*
 * Maps one 400-column DOC, TED or account-credit detail line of the Safra remittance onto a
 * FileHelpers fixed-length record; declaration order sets the columns, and the widths add up to
 * 400. The layout shares columns 1-129 with the other Safra detail records. It then places the
 * destination bank, agency and account at 133-152, the supplier name at 156-195 and the paying
 * agency at 196-202. Dates use ddMMyy, and amounts go through TwoDecimalsConverter.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Detalhe de pagamento por DOC, TED ou crédito em conta da remessa do Safra em 400 posições, com a conta
    /// de destino do fornecedor.
    /// </summary>
    [FixedLengthRecord]
    public class Safra400DetalhePagamentoDocTed
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumInscricao;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string CodigoFornecedor;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string NumCompromisso;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoDocumento;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// One zero-filled column at position 90, where the bar-code layout has a blank and the DDA
        /// layout has its indicator.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string IndentificaoCnpjCpf;
        [FieldFixedLength(17)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumeroCompromisso;
        /// <summary>
        /// Preset from CodigosOperacoes.CodigoC, so a record built without setting it carries that
        /// operation code in column 108.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOperacao = CodigosOperacoes.CodigoC;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int CodigoOcorrencia;
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataVencimento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string TipoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoDestino;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string AgencDestino;
        /// <summary>
        /// Ten zero-filled columns, 143-152, so an account of "12345" is written as "0000012345".
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Right, '0')] public string ContaCorrente;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string NomeFornecedor;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string AgenciaPagamentos;
        /// <summary>
        /// Seventy filler columns, 203-272, keep DataPagamento at 273-278, as in the bar-code
        /// layout.
        /// </summary>
        [FieldFixedLength(70)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        [FieldFixedLength(6)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataPagamento;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAutorizado;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string Moeda;
        [FieldFixedLength(99)][FieldAlign(AlignMode.Left, ' ')] public string Brancos5;
        /// <summary>
        /// Sequence number in 395-400, zero-padded to six digits.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumSequencial;
    }
}
