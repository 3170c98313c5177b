/*
 * Declares the FileHelpers record classes for a set of Cielo V15 fixed-width line types: a Pix
 * detail line, the file trailer, and the receivables operation, negotiation, receiving-account and
 * financial-reserve lines. It also holds two tables of two-character transaction-type codes.
 * FileHelpers maps each class's public fields to columns strictly in declaration order using the
 * FieldFixedLength widths, so a field's start position is the sum of the widths declared before
 * it. Every record class uses FixedMode.ExactLength, so a line must match its summed width
 * exactly. Amounts and their signs arrive as separate columns and are kept apart here.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15 {
    #region 3.2.8. Registro 8 – Detalhe Pix Total 165

    /// <summary>
    /// Pix detail line whose widths sum to 400 characters (1+10+2+6+6+36+… through the final 53).
    /// With ExactLength, FileHelpers rejects any line of another length. Codes, dates and
    /// identifiers stay strings, so leading zeros survive.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]

    public class Registro8DetalhePixV15 {

        /// <summary>
        /// The '0' right alignment governs padding when a record is written: a value shorter than
        /// its width is left-filled with zeros. The same applies to every other column declared
        /// this way.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistros;

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string EstabelecimentoSubmissor;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoTransacao;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataTransacao;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;

        /// <summary>
        /// Starts after 25 characters (1+10+2+6+6) and spans 36.
        /// </summary>
        [FieldFixedLength(36), FieldAlign(AlignMode.Right, '0')]
        public string IdPix;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NsuDoc;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento;

        /// <summary>
        /// The sign has its own column and is not part of the 13 characters handed to
        /// Convert2Decimal, so callers must apply SinalValorBruto to ValorBruto themselves.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorBruto;

        /// <summary>
        /// Parsed by the Convert2Decimal converter instead of FileHelpers' default decimal
        /// conversion. The same sign-column-plus-converted-amount pairing repeats for the
        /// administrative fee and the net value.
        /// </summary>
        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalTaxaAdministrativa;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaAdministrativa;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorLiquido;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataCapturaTransacao;

        /// <summary>
        /// Unlike the other decimal columns this one has no FieldConverter, so FileHelpers'
        /// built-in decimal conversion is applied to its 5 characters as they appear in the line.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public decimal PercentualTaxaAdministrativa;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string TarifaAdministrativa;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string MeioCaptura;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NumeroLogicoTerminal;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataTransacaoOriginal;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacaoOriginal;

        [FieldFixedLength(36), FieldAlign(AlignMode.Right, '0')]
        public string IdPixOriginal;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IndicativoTrocoSaque;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string OrigemAjuste;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string IdentificadorTransferenciaAutomatica;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string StatusTransferenciaContaPagamento;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataPagamentoContaCielo;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NsuDoc2;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string IdentificadorDeTransferenciaProgramada;

        /// <summary>
        /// The three 36-character identifiers are left-aligned and space-padded when written. No
        /// FieldTrim is set, so trailing spaces read from the file remain in the string and
        /// comparisons may need to trim.
        /// </summary>
        [FieldFixedLength(36), FieldAlign(AlignMode.Left, ' ')]
        public string TxId;

        [FieldFixedLength(36), FieldAlign(AlignMode.Left, ' ')]
        public string IdRecorencia;

        [FieldFixedLength(36), FieldAlign(AlignMode.Left, ' ')]
        public string IdPagamentoPix;

        /// <summary>
        /// This 53-character filler closes the 400-character line. Widening or narrowing any
        /// earlier field means adjusting it, or ExactLength parsing fails.
        /// </summary>
        [FieldFixedLength(53), FieldAlign(AlignMode.Right, '0')]
        public string UsoCielo;

    }
   #endregion

    #region 3.3.8. Registro 9 – Trailer do Arquivo 204

    /// <summary>
    /// Trailer line whose widths sum to 250 characters (1+11+1+17+11+1+17+1+17+1+17+155), the same
    /// total as the A, B, C and R lines but not the 400 of the Pix detail line. Its totals use
    /// 17-character amounts, wider than the 13-character detail amounts, and each is preceded by
    /// its own sign column.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Registro9TrailerDoArquivoV15 {

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Tipo; // Tipo do registro “9”

        /// <summary>
        /// Both counters are kept as 11-character strings, so no numeric parsing happens and
        /// leading zeros are preserved.
        /// </summary>
        [FieldFixedLength(11), FieldAlign(AlignMode.Right, '0')]
        public string TotalRegistros; //QTD total de registros

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorLiquido; // Sinal do Valor Líquido Total na Conta de Pagamento

        /// <summary>
        /// The converter sees only these 17 digits; the preceding SinalValorLiquido column carries
        /// the sign.
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(Convert2Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquido; // Valor líquido total Conta de pagamento

        [FieldFixedLength(11), FieldAlign(AlignMode.Right, '0')]
        public string QtdTotalRegistros; // Qtde de registros “2”, “4”, “8” e “C”

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorBruto; // Sinal do valor bruto total

        [FieldFixedLength(17), FieldConverter(typeof(Convert2Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorBruto; // Valor bruto total dos registros “2”

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorLiquidoCedidos; // Sinal do valor líquido total dos registros “3” – Cedidos

        [FieldFixedLength(17), FieldConverter(typeof(Convert2Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquidoCedidos; // Valor líquido total dos registros “3” – Cedidos

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorLiquidoGravados; // Sinal do valor líquido total dos registros “3” – Gravados

        [FieldFixedLength(17), FieldConverter(typeof(Convert2Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquidoGravados; // Valor líquido total dos registros “3” – Gravados

        [FieldFixedLength(155), FieldAlign(AlignMode.Right, '0')]
        public string UsoCielo; // Uso da Cielo

    }

    #endregion

    #region 3.4.8 Registro A – Detalhe Operação - Recebíveis 205

    /// <summary>
    /// Receivables operation line of 250 characters (1+6+6+14+3+5+1+13+1+13+20+3+5+159). Its two
    /// rates go through Convert3Decimal while its amounts go through Convert2Decimal, so the two
    /// kinds of column use different converters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RegistroADetalheOperacaoRecebiveisV15 {

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistros; // Tipo de Registros

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataNegociacao; // Data da Negociação

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento; // Data do Pagamento

        /// <summary>
        /// The 14-character document column is text, so a shorter number padded with leading zeros
        /// keeps them instead of losing them to integer parsing.
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string CpfCnpj; // CPF / CNPJ do Lojista

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string PrazoMedio; // Prazo médio ponderado do grupo

        [FieldFixedLength(5), FieldConverter(typeof(Convert3Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaNominal; // Taxa Nominal

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorBruto; // Sinal do Valor Bruto

        [FieldFixedLength(13), FieldConverter(typeof(Convert2Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorBruto; // Valor Bruto

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorLiquido; // Sinal do Valor Líquido

        [FieldFixedLength(13), FieldConverter(typeof(Convert2Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquido; // Valor Líquido

        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoOperacaoContrato; // Código da instituição (Operação/Contrato)

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string FormaPagamento; // Forma pagamento negociação

        [FieldFixedLength(5), FieldConverter(typeof(Convert3Decimal)), FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaEfetivaNegociacao; // Taxa Efetiva negociação

        [FieldFixedLength(159), FieldAlign(AlignMode.Right, '0')]
        public string UsoCielo; // Uso Cielo

        /// <summary>
        /// FieldHidden keeps Sequencia out of the column layout, so it consumes no characters and
        /// is not filled by parsing. It stays 0 unless other code assigns it; the same holds in the
        /// B, C and R records.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

    }

    #endregion

    #region 3.5.8 Registro B - Detalhe Negociação – Recebíveis 204

    /// <summary>
    /// Negotiation line of 250 characters (1+6+6+14+3+3+1+13+1+13+5+50+10+1+13+110). It has three
    /// sign-plus-amount pairs and one Convert3Decimal rate.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RegistroBDetalheNegociacaoRecebiveisV15 {

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistros; //Tipo do Registro “B”

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataNegociacao; // Data da Negociação

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimentoOriginal; // Data Vencimento Original do Título

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string CPFCNPJ; //CPF/CNPJ do Lojista (preencher com zeros para tipo gravame)

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Bandeira; // Bandeira

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string TipoLiquidacao; //Tipo de liquidação

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorBruto; //Sinal do Valor Bruto

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto; // Valor Bruto

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorLiquido; //Sinal do Valor Líquido

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquido; // Valor Líquido

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert3Decimal))]
        public decimal TaxaEfetiva; // Taxa Efetiva Total

        /// <summary>
        /// A 50-character text column under '0' right alignment, so when written a short name is
        /// left-filled with zeros, not spaces.
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Right, '0')]
        public string InstituicaoFinanceira; //Instituição Financeira que realizou a antecipação dos recebíveis

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string NumeroEstabelecimento; // Número Estabelecimento Cartão que gerou o recebível

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorDesconto; // Sinal do Valor do Desconto

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDesconto; // Valor do Desconto Plataforma

        [FieldFixedLength(110), FieldAlign(AlignMode.Right, '0')]
        public string UsoCielo; //Uso Cielo

        [FieldHidden]
        public int Sequencia;

    }

    #endregion

    #region 3.6.8 Registro C - Detalhe Conta de Recebimento – Recebíveis 206

    /// <summary>
    /// Receiving-account line of 250 characters (1+4+5+20+1+13+206). The 206-character filler pads
    /// the few real columns out to that length.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RegistroCDetalheContaDeRecebimentoV15 {

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistros; // Tipo do Registro “C

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Banco; // Banco

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia; // Agência

        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Conta; // Conta

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorDepositado; // Sinal do valor depositado

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDepositado; // Valor Depositado

        [FieldFixedLength(206), FieldAlign(AlignMode.Right, '0')]
        public string UsoCielo; // Uso Cielo

        [FieldHidden]
        public int Sequencia;

    }

    #endregion

    #region 3.16.8 Registro 8 - PIX – Detalhe Pix por Transação

    /// <summary>
    /// Two-character codes matching the width of Registro8DetalhePixV15.TipoTransacao. Values
    /// overlap with TipoDeTransacaoCieloV15: "02" is AjusteCredito here but VENDA_CREDITO there, so
    /// a code must be looked up in the table that belongs to the record it came from.
    /// </summary>
    public class TipoDeTransacaoPixCieloV15 {

        public const string Transacao_Pix = "01";
        public const string AjusteCredito = "02";
        public const string AjusteDebito = "03";
    }

    #endregion

    #region 3.18.8 Registro R – Detalhe Reserva Financeira – Recebíveis 226

    /// <summary>
    /// Financial-reserve line of 250 characters (1+10+14+3+10+1+13+100+8+10+80).
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RegistroRDetalheReservaFinanceiraV15 {

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistros; // Tipo do Registro “R”

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string EstabelecimentoSubmissor;// EC Submissor Cartão

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string CPFCNPJ; // CPF/CNPJ do Lojista

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Bandeira; //Bandeira

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string MatrizPagamento; // Matriz Pagamento

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string SinalValorReserva; // Sinal do Valor da Reserva

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorReserva; // Valor da Reserva

        /// <summary>
        /// The only left-aligned, space-padded column in this record. Trailing spaces remain after
        /// reading because no FieldTrim is set.
        /// </summary>
        [FieldFixedLength(100), FieldAlign(AlignMode.Left, ' ')]
        public string ChaveUR;// Chave do Recebível 

        /// <summary>
        /// This date is 8 characters wide, unlike the 6-character dates in the other records, so a
        /// parser written for those does not fit it.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimentoOriginal; // Data Vencimento Original do Título

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string NumeroEstabelecimentoPagamento; // Número Estabelecimento Pagamento

        [FieldFixedLength(80), FieldAlign(AlignMode.Right, '0')]
        public string UsoCielo; // Uso Cielo

        [FieldHidden]
        public int Sequencia;

    }

    #endregion

    /// <summary>
    /// Transaction-type codes held as strings, so matches are exact text comparisons and "1" does
    /// not equal VENDA. The sequence has gaps: no constant exists for 12, 21, 22, 24, 25, 29 to 34
    /// or 41.
    /// </summary>
    public class TipoDeTransacaoCieloV15 {

        public const string VENDA = "01";
        public const string VENDA_CREDITO = "02";
        public const string VENDA_CREDITO_PARCELADO = "03";
        public const string AJUSTE_DEBITO = "04";
        public const string AJUSTE_CREDITO = "05";
        public const string CANCELAMENTO = "06";
        public const string REVERSAO_CANCELAMENTO = "07";
        public const string CONTESTACAO = "08";
        public const string REVERSAO_CONTESTACAO = "09";
        public const string ALUGUELDEMAQUINA = "10";
        public const string VALOR_CEDIDO_NEGOCIACAO = "11";

        //Transações Gravame
        public const string DEBITO_GRAVAME = "13";
        public const string CREDITO_RECEBIVEIS_GRAVAME = "14";

        public const string DEBITO_COMPENSACAO_VALORES_FINANCEIRA = "15";
        public const string CREDITO_COMPENSACAO_VALORES_FINANCEIRA = "16";

        //Transações Devoluções
        public const string DEVOLUCAO_CREDITO_NEGOCIACAO = "17";
        public const string DEVOLUCAO_DEBITO_NEGOCIACAO = "18";
        public const string DEVOLUCAO_CREDITO_GRAVAME = "19";
        public const string DEVOLUCAO_DEBITO_GRAVAME = "20";
        public const string DEBITO_PENHORA_DECISAO_JUDICIAL = "23";
        public const string DEVOLUCAO_DEBITO_PENHORA_DECISAO_JUDICIAL = "26";

        public const string DEBITO_CANCELAMENTO_CONTESTACAO = "27";
        public const string CREDITO_CANCELAMENTO_CONTESTACAO = "28";
        public const string COMPENSACAO_DEBITO_GRAVAME = "35";
        public const string COMPENSACAO_CREDITO_GRAVAME = "36";
        public const string COMPENSACAO_DEBITO_LANCAMENTO_PENHORA = "37";
        public const string COMPENSACAO_CREDITO_LANCAMENTO_PENHORA = "38";

        // Transações do Registro Sombiearas Cielo Recebíveis
        public const string COMPENSACAO_DEBITO_LANCAMENTO_CESSAO = "39";
        public const string CREDITO_COMPENSACAO_LANCAMENTO_CESSAO = "40";

        // Transação que emite voucher
        public const string VENDA_VAUCHER = "42";

    }
}
