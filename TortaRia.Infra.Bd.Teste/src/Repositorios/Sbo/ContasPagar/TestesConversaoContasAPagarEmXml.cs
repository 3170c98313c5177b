/*
 * Checks how ConversaoContasAPagarEmXml turns an accounts-payable object into an XML string,
 * looking for tags as substrings in the output. Each test builds the input through
 * DadosDeContaPagarParaTeste. Some tests also build a second object that stands for the record
 * already in the database. The test then calls ObterXml and asserts which elements appear or stay
 * out. The cases cover the header and CardCode, DocType per enum value, and the cash, transfer,
 * boleto, cheque and account sections that appear only for non-zero amounts or non-empty lists.
 * They also cover per-parcela fields, and the ordering and matching of parcelas against the stored
 * copy.
 */
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasPagar;

public class TestesConversaoContasAPagarEmXml
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test gets a fresh converter
    /// and no state carries over between tests.
    /// </summary>
    private readonly MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar.ConversaoContasAPagarEmXml
        _conversaoContasAPagarEmXml = new();

    [Fact]
    public void ObterXml_deve_gerar_a_estrutura_base_do_bom()
    {
        // The only header check is for the supplier case with no stored record. The second
        // argument is null, so ObterXml has nothing to compare against.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(codigoDoParceiro: "F0001", tipoDeObjeto: ContaPagarTipoEnum.ContaPagarFornecedor);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        // The numeric tag values are asserted literally, so changing the header constants in the
        // converter breaks this test.
        Assert.Contains("<Object>46</Object>", retorno);
        Assert.Contains("<Version>2</Version>", retorno);
        Assert.Contains("<Payments>", retorno);
        Assert.Contains("<Payments_Invoices>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_cardCode_quando_diferente_do_banco()
    {
        // The incoming partner code F0002 differs from the stored F0001, so the converter is
        // expected to write the new code.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(codigoDoParceiro: "F0002", tipoDeObjeto: ContaPagarTipoEnum.ContaPagarFornecedor);
        var contaPagarNoBanco = DadosDeContaPagarParaTeste.ObterContaPagar(codigoDoParceiro: "F0001", tipoDeObjeto: ContaPagarTipoEnum.ContaPagarFornecedor);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, contaPagarNoBanco);

        Assert.Contains("<CardCode>F0002</CardCode>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_cardCode_quando_igual_ao_banco()
    {
        // Incoming and stored both carry F0001, so with no change CardCode must be left out
        // entirely, not written with the same value.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(codigoDoParceiro: "F0001", tipoDeObjeto: ContaPagarTipoEnum.ContaPagarFornecedor);
        var contaPagarNoBanco = DadosDeContaPagarParaTeste.ObterContaPagar(codigoDoParceiro: "F0001", tipoDeObjeto: ContaPagarTipoEnum.ContaPagarFornecedor);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, contaPagarNoBanco);

        Assert.DoesNotContain("<CardCode>", retorno);
    }

    /// <summary>
    /// Each InlineData pairs one enum member with the DocType text expected for it, so adding an
    /// enum member needs a new row here and a mapping in the converter.
    /// </summary>
    [Theory]
    [InlineData(ContaPagarTipoEnum.ContaPagarCliente, "rCustomer")]
    [InlineData(ContaPagarTipoEnum.ContaPagarConta, "rAccount")]
    [InlineData(ContaPagarTipoEnum.ContaPagarFornecedor, "rSupplier")]
    public void ObterXml_deve_definir_o_docType_conforme_o_tipo_de_objeto(ContaPagarTipoEnum tipoDeObjeto,
        string docTypeEsperado)
    {
        // Only the object type is passed; every other field comes from the helper's defaults.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(tipoDeObjeto: tipoDeObjeto);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains($"<DocTypte>{docTypeEsperado}</DocTypte>", retorno);
    }

    [Fact]
    public void ObterXml_deve_definir_o_docType_que_o_pagamento_le()
    {
        // The DI API's Payments reads DocType (a payment to accounts needs rAccount there, or it
        // asks for a CardCode); DocTypte alone leaves it unset.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(tipoDeObjeto: ContaPagarTipoEnum.ContaPagarConta);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<DocType>rAccount</DocType>", retorno);
    }

    [Fact]
    public void ObterXml_deve_lancar_excecao_quando_tipo_de_objeto_invalido()
    {
        // C# lets any int be cast to an enum, so 99 becomes a value with no named member. This
        // reaches the converter's fallback branch.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(tipoDeObjeto: (ContaPagarTipoEnum)99);

        // Record.Exception returns the thrown exception, or null when nothing is thrown.
        // Assert.IsType then fails on null and also on any subclass, so the converter must throw
        // exactly ArgumentOutOfRangeException.
        var excecao = Record.Exception(() => _conversaoContasAPagarEmXml.ObterXml(contaPagar, null));

        Assert.IsType<ArgumentOutOfRangeException>(excecao);
    }

    [Fact]
    public void ObterXml_deve_preencher_conta_e_valor_em_dinheiro_quando_informados()
    {
        // Cash needs both an account and a non-zero amount. This case supplies both, and the next
        // two tests each remove one.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(contaContabilDinheiro: "110000", valorPagamentoDinheiro: 500m);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<CashAccount>110000</CashAccount>", retorno);
        // The decimal 500m has scale zero and formats as "500" with no separator, so this
        // expectation reads the same in every culture.
        Assert.Contains($"<CashSum>{500m}</CashSum>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_dinheiro_quando_valor_e_zero()
    {
        // A zero amount suppresses the cash block even though the account is set.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(contaContabilDinheiro: "110000", valorPagamentoDinheiro: 0);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<CashAccount>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_dinheiro_quando_conta_nao_informada()
    {
        // A null account suppresses the cash block even though the amount is 500.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(contaContabilDinheiro: null, valorPagamentoDinheiro: 500m);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<CashSum>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_moeda_e_taxa_do_dinheiro_quando_informadas()
    {
        // Currency and rate are added on top of a valid cash payment, so the currency elements
        // appear inside an otherwise complete cash section.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            contaContabilDinheiro: "110000", valorPagamentoDinheiro: 500m, moeda: "USD", taxaMoeda: 5.25m);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<DocCurrency>USD</DocCurrency>", retorno);
        // Only the tag is checked, not the rate text, so the assertion holds whatever decimal
        // separator 5.25 is written with.
        Assert.Contains("<DocRate>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_moeda_e_taxa_do_dinheiro_quando_nao_informadas()
    {
        // No currency or rate is given here. The helper defaults must leave them unset for
        // DocCurrency and DocRate to stay out.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            contaContabilDinheiro: "110000", valorPagamentoDinheiro: 500m);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<DocCurrency>", retorno);
        Assert.DoesNotContain("<DocRate>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_transferencia_quando_valor_total_maior_que_zero()
    {
        // A transfer is built with a total of 1500.50, an explicit account, no date and currency
        // BRL at rate 1. The positive total is what turns the transfer section on.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            transferencia: DadosDeContaPagarParaTeste.ObterTransferencia(
                contaContabil: "110000", dataTransferencia: null, referencia: "REF-001",
                valorTotal: 1500.50m, moeda: "BRL", taxaMoeda: 1m));

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<TransferAccount>", retorno);
        Assert.Contains("<TransferSum>", retorno);
        // The expected currency is read back from the built object, so this stays in step with
        // what the helper stored ("BRL" here).
        Assert.Contains($"<DocCurrency>{contaPagar.Transferencia!.Moeda}</DocCurrency>", retorno);
        Assert.Contains("<DocRate>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_transferencia_quando_valor_total_e_zero()
    {
        // The transfer object exists but its total is 0, so the section must still be omitted.
        // Presence of the object alone is not enough.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            transferencia: DadosDeContaPagarParaTeste.ObterTransferencia(valorTotal: 0));

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<TransferAccount>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_transferencia_quando_nao_informada()
    {
        // The helper is called with no transfer argument, which covers the case where the transfer
        // is absent rather than zero.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<TransferAccount>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_moeda_e_taxa_da_transferencia_quando_nao_informadas()
    {
        // The transfer is active (total 1500.50), but a null currency and a zero rate must keep
        // DocCurrency and DocRate out.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            transferencia: DadosDeContaPagarParaTeste.ObterTransferencia(valorTotal: 1500.50m, moeda: null, taxaMoeda: 0));

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<DocCurrency>", retorno);
        Assert.DoesNotContain("<DocRate>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_boleto_quando_valor_pagamento_maior_que_zero()
    {
        // The boleto is included only when its payment value is positive. This case uses 1500.50
        // and the zero case follows.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            boleto: DadosDeContaPagarParaTeste.ObterBoleto(valorPagamento: 1500.50m));

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<Payments_BillOfExchange>", retorno);
        // The bank code is read back from the built boleto, so the check follows whatever the
        // helper assigns.
        Assert.Contains($"<BPBankCode>{contaPagar.Boleto!.CodigoDoBanco}</BPBankCode>", retorno);
        Assert.Contains("<BillOfExchangeAmount>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_boleto_quando_nao_informado()
    {
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar();

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<Payments_BillOfExchange>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_boleto_quando_valor_pagamento_e_zero()
    {
        // A boleto object with payment value 0 must produce no Payments_BillOfExchange block.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            boleto: DadosDeContaPagarParaTeste.ObterBoleto(valorPagamento: 0));

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<Payments_BillOfExchange>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_cheques_quando_informados()
    {
        // One cheque with helper defaults is enough to make the Payments_Checks block appear.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            cheques:
            [
                DadosDeContaPagarParaTeste.ObterCheque()
            ]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<Payments_Checks>", retorno);
        // The null-forgiving operator is needed because Cheques is nullable. The helper is
        // expected to keep the cheque passed in at index 0.
        Assert.Contains($"<BankCode>{contaPagar.Cheques![0].CodigoDoBanco}</BankCode>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_cheques_quando_lista_vazia()
    {
        // An empty list must be treated like no cheques at all.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(cheques: []);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<Payments_Checks>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_cheques_quando_lista_e_nula()
    {
        // Cheques is set to null after construction, so the converter sees null rather than a
        // list. This covers the branch separate from the empty list above.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar();
        contaPagar.Cheques = null;

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<Payments_Checks>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_manualCheck_como_tYES_e_checkNumber_quando_cheque_e_manual()
    {
        // A manual cheque with number 123 must emit tYES together with that number.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            cheques:
            [
                DadosDeContaPagarParaTeste.ObterCheque(chequeManual: true, numeroCheque: 123)
            ]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<ManualCheck>tYES</ManualCheck>", retorno);
        Assert.Contains($"<CheckNumber>{123}</CheckNumber>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_manualCheck_como_tNO_e_nao_preencher_checkNumber_quando_cheque_nao_e_manual()
    {
        // Both cheques use number 0 and differ only in the manual flag, so the outcome depends on
        // the flag alone.
        var chequeManual = DadosDeContaPagarParaTeste.ObterCheque(chequeManual: true, numeroCheque: 0);
        var chequeNaoManual = DadosDeContaPagarParaTeste.ObterCheque(chequeManual: false, numeroCheque: 0);

        // The incoming cheque is not manual while the stored one is. The expected tNO and missing
        // CheckNumber show that the incoming flag decides, not the stored one.
        var retorno = _conversaoContasAPagarEmXml.ObterXml(
            DadosDeContaPagarParaTeste.ObterContaPagar(cheques: [chequeNaoManual]),
            DadosDeContaPagarParaTeste.ObterContaPagar(cheques: [chequeManual]));

        Assert.Contains("<ManualCheck>tNO</ManualCheck>", retorno);
        Assert.DoesNotContain("<CheckNumber>", retorno);
    }

    [Fact]
    public void ObterXml_deve_usar_cheque_padrao_quando_nenhum_cheque_do_banco_corresponde()
    {
        // Bank codes 001 and 999 do not match, so no stored cheque corresponds to the incoming
        // one. The output must then carry the incoming code 001.
        var chequeVindoDoProtheus = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "001");
        var chequeDoBanco = DadosDeContaPagarParaTeste.ObterCheque(codigoDoBanco: "999");

        var retorno = _conversaoContasAPagarEmXml.ObterXml(
            DadosDeContaPagarParaTeste.ObterContaPagar(cheques: [chequeVindoDoProtheus]),
            DadosDeContaPagarParaTeste.ObterContaPagar(cheques: [chequeDoBanco]));

        Assert.Contains("<BankCode>001</BankCode>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_payments_accounts_quando_tipo_de_objeto_e_conta()
    {
        // For the account object type the ledger account 110000 is expected inside
        // Payments_Accounts as AccountCode.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(
            tipoDeObjeto: ContaPagarTipoEnum.ContaPagarConta, contaContabil: "110000");

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<Payments_Accounts>", retorno);
        Assert.Contains("<AccountCode>110000</AccountCode>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_payments_accounts_quando_tipo_de_objeto_diferente_de_conta()
    {
        // A supplier payment must not emit account lines, even with the helper's default values.
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(tipoDeObjeto: ContaPagarTipoEnum.ContaPagarFornecedor);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<Payments_Accounts>", retorno);
    }

    /// <summary>
    /// Each row pairs a parcela document type id with the InvoiceType name expected for it. Type 30
    /// is also the one the later tests treat as a manual journal entry.
    /// </summary>
    [Theory]
    [InlineData(-2, "it_OpeningBalance")]
    [InlineData(13, "it_Invoice")]
    [InlineData(18, "it_PurchaseInvoice")]
    [InlineData(14, "it_CredItnote")]
    [InlineData(19, "it_PurchaseCreditNote")]
    [InlineData(204, "it_PurchaseDownPayment")]
    [InlineData(30, "it_JournalEntry")]
    public void ObterXml_deve_definir_o_invoiceType_conforme_o_tipo_de_documento_da_parcela(int tipoDocumentoId,
        string invoiceTypeEsperado)
    {
        var parcela =
            DadosDeContaPagarParaTeste.ObterParcela(tipoDocumentoId: tipoDocumentoId);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains($"<InvoiceType>{invoiceTypeEsperado}</InvoiceType>", retorno);
    }

    [Fact]
    public void ObterXml_deve_definir_invoiceType_vazio_quando_tipo_de_documento_desconhecido()
    {
        // The id 9999 has no mapping, so the converter is expected to write an empty element
        // rather than omit it or throw.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(tipoDocumentoId: 9999);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<InvoiceType></InvoiceType>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_appliedFC_e_appliedSys_quando_valor_aplicado_maior_que_zero()
    {
        // One positive applied value of 250 must produce both the foreign-currency and the
        // system-currency applied elements.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(valorAplicado: 250m);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<AppliedFC>", retorno);
        Assert.Contains("<AppliedSys>", retorno);
    }

    [Fact]
    public void ObterXml_nao_deve_preencher_appliedFC_quando_valor_aplicado_e_zero()
    {
        // An applied value of 0 must leave AppliedFC out.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(valorAplicado: 0);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.DoesNotContain("<AppliedFC>", retorno);
    }

    [Fact]
    public void
        ObterXml_deve_preencher_totalDiscount_quando_parcela_nao_e_lancamento_contabil_manual()
    {
        // Document type 18 is not the manual journal entry type, so its discount of 50 goes to
        // TotalDiscount and no DocLine is written.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(tipoDocumentoId: 18, valorDoDesconto: 50m);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<TotalDiscount>", retorno);
        Assert.DoesNotContain("<DocLine>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_docLine_e_nao_totalDiscount_quando_parcela_e_lancamento_contabil_manual()
    {
        // Type 30 switches the parcela to the journal entry form. The parcela id 7 becomes
        // DocLine, and TotalDiscount is dropped even though other types would carry it.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(tipoDocumentoId: 30, parcelaId: 7);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains($"<DocLine>{7}</DocLine>", retorno);
        Assert.DoesNotContain("<TotalDiscount>", retorno);
    }

    [Fact]
    public void ObterXml_deve_preencher_campos_de_usuario_da_parcela()
    {
        // Each user-field key becomes an element name and its value becomes the element text. So
        // "U_IB_Teste" with "ABC" must appear as its own tag.
        var parcela = DadosDeContaPagarParaTeste.ObterParcela(
            camposDeUsuario: new Dictionary<string, object?> { { "U_IB_Teste", "ABC" } });
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcela]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        Assert.Contains("<U_IB_Teste>ABC</U_IB_Teste>", retorno);
    }

    [Fact]
    public void ObterXml_deve_ordenar_as_parcelas_por_documento_e_por_parcela()
    {
        // The parcelas are passed in descending document order (200, then 100), so the output can
        // only be ascending if the converter sorts them.
        var parcelaDoDocumentoMaior = DadosDeContaPagarParaTeste.ObterParcela(documentoId: 200);
        var parcelaDoDocumentoMenor = DadosDeContaPagarParaTeste.ObterParcela(documentoId: 100);
        var contaPagar = DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcelaDoDocumentoMaior, parcelaDoDocumentoMenor]);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);

        // An ordinal search finds each DocEntry by exact text. The smaller position must belong to
        // document 100.
        var indiceDoDocumentoMenor = retorno.IndexOf($"<DocEntry>{100}</DocEntry>", StringComparison.Ordinal);
        var indiceDoDocumentoMaior = retorno.IndexOf($"<DocEntry>{200}</DocEntry>", StringComparison.Ordinal);
        Assert.True(indiceDoDocumentoMenor < indiceDoDocumentoMaior);
    }

    [Fact]
    public void ObterXml_deve_localizar_a_parcela_correspondente_do_banco_pelo_documento_e_pela_parcela()
    {
        // The incoming parcela is document 100, parcela 1. The stored list holds a document 101
        // entry with total 999 and another entry built with the same arguments as the incoming
        // one.
        var parcelaCorrespondente = DadosDeContaPagarParaTeste.ObterParcela(documentoId: 100, parcelaId: 1);
        var parcelaComOutroDocumento = DadosDeContaPagarParaTeste.ObterParcela(documentoId: 101, parcelaId: 2, valorTotalPagamento: 999m);
        var parcelaComOutraParcela = DadosDeContaPagarParaTeste.ObterParcela(documentoId: 100, parcelaId: 1);

        var retorno = _conversaoContasAPagarEmXml.ObterXml(
            DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcelaCorrespondente]),
            DadosDeContaPagarParaTeste.ObterContaPagar(parcelas: [parcelaComOutroDocumento, parcelaComOutraParcela]));

        // No SumApplied is expected, so the converter must compare against the stored entry that
        // has the same document and parcela. Matching against the one with the different total of
        // 999 would not give this result.
        Assert.DoesNotContain("<SumApplied>", retorno);
    }
}
