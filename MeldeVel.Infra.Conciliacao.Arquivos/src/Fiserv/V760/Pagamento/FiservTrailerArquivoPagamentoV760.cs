    /*
     * Maps one fixed-width trailer line of the V760 payment layout onto string properties through
     * FileHelpers. FileHelpers reads the fields in declaration order, and each property takes
     * exactly the width in its FieldFixedLength. The line opens with a record type and a
     * 166-character client block converted to ClienteFiservV760. Totals follow in groups: debit
     * sales, installment credit sales, vouchers, anticipation, realized and pending adjustments, a
     * general summary and a record count. Each monetary value is an unsigned zero-padded digit
     * string with its own one-character sign field after it. The widths add up to 565 characters,
     * so adding, removing or resizing any property shifts every later field.
     */
    using FileHelpers;
    using MeldeVel.Infra.Conciliacao.Attributes;
    using Newtonsoft.Json;
    using static MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento.LayoutFiservCobrancaV760;

    namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
    {
        /// <summary>
        /// FileHelpers parses this as a fixed-length record, and the parameterless attribute uses
        /// the default exact-length mode, so each line must be exactly 565 characters long. No
        /// property carries a FieldOrder, so declaration order alone sets each field's position.
        /// </summary>
        [FixedLengthRecord()]
        public class FiservTrailerArquivoPagamentoV760
        {
            /// <summary>
            /// Offset 0, one character, read as raw text; nothing in this class checks its value
            /// against a record kind.
            /// </summary>
            [DisplayName("Tipo de registro")]
            [FieldFixedLength(1)]
            public string recordType { get; set; }

            /// <summary>
            /// This takes 166 characters and is built by ClienteFiservConverter, which gives null
            /// for a blank block. The width counts toward the offsets of every field that follows.
            /// </summary>
            [FieldFixedLength(166)]
            [FieldConverter(typeof(ClienteFiservConverter))]
            [JsonProperty]
            public ClienteFiservV760 matrixClient { get; set; }

            /// <summary>
            /// Offsets 167 to 181, right after the 166-character client block; it has no converter,
            /// so it stays a plain string beside the structured client object.
            /// </summary>
            [DisplayName("Identificação cliente matriz")]
            [FieldFixedLength(15)]
            public string matrixClientCode { get; set; }

            /// <summary>
            /// The debit sales group starts at offset 182 and spans 73 characters. It holds a
            /// 6-digit count, then five brand amounts of 10 digits, each followed by a sign
            /// character, then an 11-digit net amount and its sign. The right alignment with '0'
            /// sets the padding when FileHelpers writes the record, so a count of 42 is written as
            /// 000042.
            /// </summary>
            [DisplayName("Resumo de vendas - Quantidade")]
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesSummaryQuantity { get; set; }
            /// <summary>
            /// Offsets 188 to 197. The digits carry only the magnitude; for example 1234 is written
            /// as 0000001234, and the next one-character property holds the sign. No decimal scale
            /// is applied here, so any decimal places stay implicit in the digit string.
            /// </summary>
            [DisplayName("Resumo de vendas - Valor - MasterCard")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesAmountMasterCard { get; set; }
            /// <summary>
            /// Offset 198. Each Field-suffixed property that follows an amount is a one-character
            /// sign slot like this one, and nothing in this class combines it with the digits
            /// before it.
            /// </summary>
            [DisplayName("Resumo de vendas - Valor - MasterCard - Sinal")]
            [FieldFixedLength(1)]
            public string debitSalesAmountMasterCardField { get; set; }
            [DisplayName("Resumo de vendas - Valor - Visa")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesAmountVisa { get; set; }
            [DisplayName("Resumo de vendas - Valor - Visa - Sinal")]
            [FieldFixedLength(1)]
            public string debitSalesAmountVisaField { get; set; }
            [DisplayName("Resumo de vendas - Valor - Cabal")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesAmountCabal { get; set; }
            [DisplayName("Resumo de vendas - Valor - Cabal - Sinal")]
            [FieldFixedLength(1)]
            public string debitSalesAmountCabalField { get; set; }
            [DisplayName("Resumo de vendas - Valor - Elo")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesAmountElo { get; set; }
            [DisplayName("Resumo de vendas - Valor - Elo - Sinal")]
            [FieldFixedLength(1)]
            public string debitSalesAmountEloField { get; set; }
            [DisplayName("Resumo de vendas - Valor - Hipercard")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesAmountHiperCard { get; set; }
            [DisplayName("Resumo de vendas - Valor - Hipercard - Sinal")]
            [FieldFixedLength(1)]
            public string debitSalesAmountHiperCardField { get; set; }
            /// <summary>
            /// The net amount is one digit wider than the brand amounts, at offsets 243 to 253, and
            /// its sign at 254 closes the debit group.
            /// </summary>
            [DisplayName("Resumo de vendas - Líquido")]
            [FieldFixedLength(11)]
            [FieldAlign(AlignMode.Right, '0')]
            public string debitSalesNetAmount { get; set; }
            [DisplayName("Resumo de vendas - Líquido - Sinal")]
            [FieldFixedLength(1)]
            public string debitSalesNetAmountField { get; set; }

            /// <summary>
            /// The installment credit group starts at offset 255 and spans 90 characters. It holds
            /// two 6-digit counts, six brand amount and sign pairs (one more than the debit group),
            /// and an 11-digit net amount with its sign.
            /// </summary>
            [DisplayName("Resumo de vendas parceladas - Quantidade")]
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesQuantity { get; set; }
            /// <summary>
            /// Offsets 261 to 266, the second of the two counts that open this group.
            /// </summary>
            [DisplayName("Resumo de vendas parceladas - Quantidade de parcelas")]
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string installmentCreditSalesQuantity { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - MasterCard")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesAmountMasterCard { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - MasterCard - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesAmountMasterCardField { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Visa")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesAmountVisa { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Visa - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesAmountVisaField { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Cabal")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesAmountCabal { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Cabal - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesAmountCabalField { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Elo")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesAmountElo { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Elo - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesAmountEloField { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Hipercard")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesAmountHiperCard { get; set; }
            [DisplayName("Resumo de vendas parceladas - Valor - Hipercard - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesAmountHiperCardField { get; set; }
            /// <summary>
            /// Offsets 322 to 331, with its sign at 332. This sixth brand pair adds 11 characters
            /// that the debit group lacks, so dropping it would pull every later offset back by 11.
            /// </summary>
            [DisplayName("Resumo de vendas parceladas - Valor - AMEX")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesAmountAmex { get; set; }
            [DisplayName("Resumo de vendas - Valor - AMEX - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesAmountAmexField { get; set; }
            /// <summary>
            /// Offsets 333 to 343, with the sign at 344 as the last character of the installment
            /// credit group.
            /// </summary>
            [DisplayName("Resumo de vendas sinal - Líquido")]
            [FieldFixedLength(11)]
            [FieldAlign(AlignMode.Right, '0')]
            public string creditSalesNetAmount { get; set; }
            [DisplayName("Resumo de vendas sinal - Líquido - Sinal")]
            [FieldFixedLength(1)]
            public string creditSalesNetAmountField { get; set; }

            /// <summary>
            /// The voucher group starts at offset 345 and spans 86 characters. Its count is 7
            /// characters wide, one more than the counts in the two groups before it.
            /// </summary>
            [DisplayName("Resumo vouchers - Quantidade credito parcelado")]
            [FieldFixedLength(7)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesQuantity { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - MasterCard")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesAmountMasterCard { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado MasterCard - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesAmountMasterCardField { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Visa")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesAmountVisa { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Visa - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesAmountVisaField { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Cabal")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesAmountCabal { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Cabal - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesAmountCabalField { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Elo")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesAmountElo { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Elo - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesAmountEloField { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Hipercard")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesAmountHiperCard { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado - Hipercard - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesAmountHiperCardField { get; set; }
            /// <summary>
            /// Offsets 407 to 416, with its sign at 417; like the credit group, the voucher group
            /// lists six brand pairs.
            /// </summary>
            [DisplayName("Resumo vouchers - Valor credito parcelado - AMEX")]
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesAmountAmex { get; set; }
            [DisplayName("Resumo vouchers - Valor credito parcelado AMEX - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesAmountAmexField { get; set; }
            /// <summary>
            /// Offsets 418 to 429, a 12-character net amount that is one wider than the net amounts
            /// of the debit and credit groups. Its sign at 430 ends the voucher group.
            /// </summary>
            [DisplayName("Resumo vouchers - Valor líquido")]
            [FieldFixedLength(12)]
            [FieldAlign(AlignMode.Right, '0')]
            public string voucherFlagsCreditSalesNetAmount { get; set; }
            [DisplayName("Resumo vouchers - Valor líquido - Sinal")]
            [FieldFixedLength(1)]
            public string voucherFlagsCreditSalesNetAmountField { get; set; }

            /// <summary>
            /// The anticipation group starts at offset 431 and spans 38 characters. It holds a
            /// 6-digit count, then a 15-digit fee total and a 15-digit amount, each followed by a
            /// sign character.
            /// </summary>
            [DisplayName("Resumo vendas modo antecipação - Quantidade")]
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string antecipatedSalesSummaryQuantity { get; set; }
            /// <summary>
            /// Offsets 437 to 451, with the sign at 452.
            /// </summary>
            [DisplayName("Resumo vendas modo antecipação - Valor total da taxa")]
            [FieldFixedLength(15)]
            [FieldAlign(AlignMode.Right, '0')]
            public string totalFeeModeAmount { get; set; }
            [DisplayName("Resumo vendas modo antecipação - Valor total da taxa - Sinal")]
            [FieldFixedLength(1)]
            public string totalFeeModeAmountField { get; set; }
            /// <summary>
            /// Offsets 453 to 467, with the sign at 468 closing the anticipation group.
            /// </summary>
            [DisplayName("Sinal Resumo vendas modo antecipação - Valor")]
            [FieldFixedLength(15)]
            [FieldAlign(AlignMode.Right, '0')]
            public string antecipatedSalesAmount { get; set; }
            [DisplayName("Sinal Resumo vendas modo antecipação - Valor - Sinal")]
            [FieldFixedLength(1)]
            public string antecipatedSalesAmountField { get; set; }

            /// <summary>
            /// The realized adjustments start at offset 469 and span 22 characters. They hold a
            /// 6-digit count, a one-character debit or credit marker, a 14-digit amount and its
            /// sign.
            /// </summary>
            [DisplayName("Resumo de ajustes realizados - Quantidade")]
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string adjustmentQuantityRealized { get; set; }
            /// <summary>
            /// Offset 475. This marker is separate from the sign character at 490, and the class
            /// keeps both as raw text without reconciling them.
            /// </summary>
            [DisplayName("Resumo ajustes realizados - Débito / Crédito")]
            [FieldFixedLength(1)]
            public string adjustmentRealizedDebitOrCredit { get; set; }
            /// <summary>
            /// Offsets 476 to 489.
            /// </summary>
            [DisplayName("Resumo dos ajustes realizados - Valor")]
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Right, '0')]
            public string adjustmentAmountRealized { get; set; }
            [DisplayName("Resumo dos ajustes realizados - Valor - Sinal")]
            [FieldFixedLength(1)]
            public string adjustmentAmountRealizedField { get; set; }

            /// <summary>
            /// The pending adjustments repeat the realized layout exactly, 22 characters from
            /// offset 491. The count comes first, the debit or credit marker is at 497, the
            /// 14-digit amount runs from 498 to 511, and the sign is at 512.
            /// </summary>
            [DisplayName("Resumo de ajustes a realizar - Quantidade")]
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string adjustmentQuantity { get; set; }
            [DisplayName("Resumo ajustes a serem realizados - Débito / Crédito")]
            [FieldFixedLength(1)]
            public string adjustmentDebitOrCredit { get; set; }
            [DisplayName("Crédito líquido")]
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Right, '0')]
            public string adjustmentAmount { get; set; }
            [DisplayName("Crédito líquido - Sinal")]
            [FieldFixedLength(1)]
            public string adjustmentAmountField { get; set; }

            /// <summary>
            /// The general summary starts at offset 513 and holds three 14-digit amounts, each
            /// followed by a sign, 45 characters in all; this one runs from 513 to 526 with its
            /// sign at 527.
            /// </summary>
            [DisplayName("Resumo geral - Crédito líquido")]
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Right, '0')]
            public string totalNetAmount { get; set; }
            [DisplayName("Resumo geral - Crédito líquido - Sinal")]
            [FieldFixedLength(1)]
            public string totalNetAmountField { get; set; }
            /// <summary>
            /// Offsets 528 to 541, with the sign at 542.
            /// </summary>
            [DisplayName("Resumo geral - Valor do Saque em estabelecimento")]
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Right, '0')]
            public string cashBackAmount { get; set; }
            [DisplayName("Resumo geral - Valor do Saque em estabelecimento - Sinal")]
            [FieldFixedLength(1)]
            public string cashBackAmountField { get; set; }
            /// <summary>
            /// Offsets 543 to 556, with the sign at 557.
            /// </summary>
            [DisplayName("Resumo geral - Crédito reverso interchange")]
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Right, '0')]
            public string reverseInterchange { get; set; }
            [DisplayName("Resumo geral - Crédito reverso interchange - Sinal")]
            [FieldFixedLength(1)]
            public string reverseInterchangeField { get; set; }

            /// <summary>
            /// Offsets 558 to 564, the last seven characters of the 565-character line. With zero
            /// padding a count of 120 is written as 0000120, and seven digits cap the count at
            /// 9999999.
            /// </summary>
            [DisplayName("Resumo de vendas - Quantidade de registros")]
            [FieldFixedLength(7)]
            [FieldAlign(AlignMode.Right, '0')]
            public string recordNumber { get; set; }
        }
    }
