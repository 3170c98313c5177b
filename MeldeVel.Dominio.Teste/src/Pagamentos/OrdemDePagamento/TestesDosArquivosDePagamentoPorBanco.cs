/*
 * Remittance tests build a ContaCorrente with a layout and bank code, add payments, and let the
 * account write its remittance to a temp file. The lines are read back and checked by 0-based
 * position. In CNAB 240 detail lines, index 7 is record type 3 and index 13 is the segment letter.
 * The Safra return tests write 400-column lines with the statically imported Linha helper, and
 * read them through an account that has only its layout set. The payments it reads land in
 * ListaDePagamentos.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using Xunit;
using static MeldeVel.Dominio.Teste.CobrancaBancaria.RetornosDeCobranca.TestesDaLeituraDoRetornoDeCobranca;

namespace MeldeVel.Dominio.Teste.Pagamentos.OrdemDePagamento;

/// <summary>
/// Payment remittance files of the Sicoob, HSBC and Santander layouts, written through the
/// payer's account as the remittance job writes them, and Safra's payment return read the same way.
/// </summary>
public class TestesDosArquivosDePagamentoPorBanco
{
    /// <summary>
    /// Each call builds a fresh account, so payments added by one test never reach another.
    /// </summary>
    private static ContaCorrente Conta(string layout, string banco) => new()
    {
        LayoutDePagamento = layout, CodigoDoBanco = banco, NomeDoBanco = "BANCO", NumeroDoConvenio = "123456", NumeroDaRemessa = 1,
        DataEHoraDaRemessa = new DateTime(2026, 12, 15, 10, 0, 0), ParametroTransmissao = " ",
        Sacado = new EntidadeBancaria { Nome = "Tortaria Matriz", CnpjCpf = "12345678000190", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj },
        NumeroDaConta = new IdentificacaoDaContaCorrente { CodigoDoBanco = banco, NumeroDaAgencia = "1500", NumeroDaConta = "12345", DigitoVerificadorDaConta = "6", CodigoDoPais = "CO" }
    };

    /// <summary>
    /// Shared payment, worth 850.35. Each test changes only the modality, type and tax fields that
    /// its case needs.
    /// </summary>
    private static TransacaoDePagamento Pagamento(EnumModalidadesDePagamentoGenerico modalidade) => new()
    {
        ModalidadeDePagamento = modalidade, TipoDePagamento = EnumTipoDePagamentoGenerico.Fornecedores, SeuNumero = "7001", NumeroDoDocumento = "7001",
        NomeDoFavorecido = "Fornecedor Alfa Ltda", DataDePagamento = new DateTime(2026, 12, 16), DataDeVencimento = new DateTime(2026, 12, 16),
        ValorDoDocumento = 850.35m, ValorDoPagamento = 850.35m, ValorPrincipal = 850.35m, CodigoDoCompromisso = "0", FinalidadeDocTedTransferenciaPorBanco = "01",
        CodigoDeInstrucaoDeMovimento = EnumCodigosDoMovimentoGenerico.InclusaoDePagamento,
        Cedente = new EntidadeBancaria { Nome = "Fornecedor Alfa Ltda", CnpjCpf = "11222333000181", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj, Cep = "01001000", Uf = "SP" },
        ContaFavorecido = new IdentificacaoDaContaCorrente { CodigoDoBanco = "237", NumeroDaAgencia = "3210", NumeroDaConta = "55443", DigitoVerificadorDaConta = "1" }
    };

    /// <summary>
    /// Appends to whatever the account already holds, so a test can add payments first. File order
    /// then follows the order of the list.
    /// </summary>
    private static string[] Gerar(ContaCorrente conta, TransacaoDePagamento pagamento)
    {
        conta.ListaDePagamentos.Add(pagamento);
        var arquivo = Path.GetTempFileName();
        conta.GereArquivoDeRemessaParaPagamento(arquivo);
        var linhas = File.ReadAllLines(arquivo);
        File.Delete(arquivo);
        return linhas;
    }

    /// <summary>
    /// A payment order at the payee's disposal: its A segment carries clearing house 000.
    /// </summary>
    [Fact]
    public void Remessa_do_sicoob_escreve_a_ordem_de_pagamento_a_disposicao()
    {
        // The order at the payee's disposal is the only payment, so exactly one segment A is
        // expected.
        var linhas = Gerar(Conta("756_CNAB240", "756"), Pagamento(EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição));

        var segmentoA = Assert.Single(linhas, l => l[7] == '3' && l[13] == 'A');
        // Substring(17, 3) is columns 18-20, the clearing house code, which is expected to be 000
        // for this modality.
        Assert.Equal("000", segmentoA.Substring(17, 3));
    }

    /// <summary>
    /// A GPS for the November 2026 competence: the N segment carries month and year (112026).
    /// </summary>
    [Fact]
    public void Remessa_do_hsbc_escreve_a_competencia_da_gps_em_mes_e_ano()
    {
        var gps = Pagamento(EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts);
        gps.FormaDePagamentoBancoPadraoConsolidado = EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps;
        // The tax type is set along with the GPS form, so the payment is treated as a tax rather
        // than a supplier payment.
        gps.TipoDePagamento = EnumTipoDePagamentoGenerico.Tributos;
        gps.CodigoDaReceita = "2100";
        gps.DataReferencia = new DateTime(2026, 11, 1);

        var linhas = Gerar(Conta("269_PAG240", "269"), gps);

        var segmentoN = Assert.Single(linhas, l => l[7] == '3' && l[13] == 'N');
        // Columns 133-140 hold the form code 17 and then the competence as MMyyyy from
        // DataReferencia: November 2026 gives 112026.
        Assert.Equal("17" + "112026", segmentoN.Substring(132, 8));
    }

    /// <summary>
    /// Supplier payments go with the supplier category purpose (SUPP), salaries with SALA.
    /// </summary>
    [Theory]
    [InlineData("XML_V3")]
    [InlineData("CHILE_XML_V3")]
    public void Remessa_xml_do_santander_marca_fornecedor_e_salario_pelo_proposito_certo(string layout)
    {
        var salario = Pagamento(EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente);
        salario.TipoDePagamento = EnumTipoDePagamentoGenerico.Salarios;
        var conta = Conta(layout, "033");
        // The supplier payment is added first and the salary payment is appended by Gerar. The
        // expected purposes therefore come in the order SUPP, SALA.
        conta.ListaDePagamentos.Add(Pagamento(EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente));

        var xml = string.Join("", Gerar(conta, salario));

        // Captures the code inside each CtgyPurp, allowing whitespace between the tags, in
        // document order.
        Assert.Equal(new[] { "SUPP", "SALA" }, System.Text.RegularExpressions.Regex.Matches(xml, @"<CtgyPurp>\s*<Cd>(\w+)</Cd>").Select(m => m.Groups[1].Value));
    }

    /// <summary>
    /// A Pix rejection (operation "A") whose paid value starts with zeros in columns 143-146: it
    /// is read as a Pix payment and keeps its txid.
    /// </summary>
    [Fact]
    public void Retorno_do_safra_le_a_rejeicao_pix_com_valor_pago()
    {
        // Thirteen digits with two implied decimals, read as 850.35. The same string is read as
        // that value in the liquidation test below.
        const string valor = "0000000085035";
        var arquivo = Path.GetTempFileName();
        // The detail record carries operation A at column 108, with the paid value again at column
        // 143. Column 273 holds a date followed by zeros.
        File.WriteAllLines(arquivo, new[]
        {
            Linha((1, "02RETORNO11"), (77, "422"), (95, "151226")),
            Linha((1, "1"), (77, "PIX"), (91, "7001"), (108, "ABD161226" + valor), (143, valor), (156, "FORNECEDOR ALFA LTDA"),
                (273, "161226" + new string('0', 13)), (298, "TX7001"), (395, "000002")),
            Linha((1, "9" + new string('0', 60)), (395, "000003"))
        });
        // Reading a return needs only the layout, and the payments read are added to
        // ListaDePagamentos.
        var conta = new ContaCorrente { LayoutDePagamento = "422_PAG400" };

        conta.LeiaArquivoDeRetornoDePagamento(arquivo);
        File.Delete(arquivo);

        var pagamento = Assert.Single(conta.ListaDePagamentos);
        // SeuNumero comes from column 91, and the txid from column 298, trimmed of padding.
        Assert.Equal(("7001", "TX7001"), (pagamento.SeuNumero, pagamento.TxIdPix?.Trim()));
    }

    /// <summary>
    /// A Pix liquidation (operation "L") paid and authorised at 850.35: the record has no
    /// abatement, so none is read.
    /// </summary>
    [Fact]
    public void Retorno_do_safra_le_a_liquidacao_pix_sem_abatimento()
    {
        const string valor = "0000000085035";
        var arquivo = Path.GetTempFileName();
        File.WriteAllLines(arquivo, new[]
        {
            Linha((1, "02RETORNO11"), (77, "422"), (95, "151226")),
            Linha((1, "1"), (77, "PIX"), (91, "7001"), (108, "L00161226" + valor), (143, valor), (156, "FORNECEDOR ALFA LTDA"),
                (273, "161226" + valor), (298, "TX7001"), (395, "000002")),
            Linha((1, "9" + new string('0', 60)), (395, "000003"))
        });
        var conta = new ContaCorrente { LayoutDePagamento = "422_PAG400" };

        conta.LeiaArquivoDeRetornoDePagamento(arquivo);
        File.Delete(arquivo);

        var pagamento = Assert.Single(conta.ListaDePagamentos);
        // With no abatement in the record, the value read is 0 and the paid value is 850.35.
        Assert.Equal((850.35m, 0m), (pagamento.ValorDoPagamento, pagamento.ValorDoAbatimento));
    }
}
