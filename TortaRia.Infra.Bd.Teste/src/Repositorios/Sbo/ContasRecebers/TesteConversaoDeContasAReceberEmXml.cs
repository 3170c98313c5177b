/*
 * Exercises the conversion of an accounts-receivable record into XML. Records are built with
 * DadosDeContaReceberParaTeste, passed to ObterXml either alone or together with a second record
 * standing for what the bank already holds, and the returned string is parsed with LINQ to XML.
 * The private helpers step from the root to the BO element, then to a named group and its row
 * children. Each row's direct children are compared, as ordered name and value pairs, against
 * lists built by the same data helper. Because every comparison is positional, the tests fix which
 * groups and elements appear, their exact order, and that anything left out of an expected list is
 * absent. One test reaches a private method of the conversion by reflection and drives it with a
 * StringBuilder.
 */
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers;

public class TesteConversaoDeContasAReceberEmXml
{
    /// <summary>
    /// Names of the groups under BO, matched against each element's LocalName. Where the tests
    /// combine them, the expected order is AdmInfo, Payments, the optional card, cheque or account
    /// group, and Payments_Invoices last. A change to the generated element names must be mirrored
    /// here.
    /// </summary>
    private const string GrupoDoObjetoDeNegocio = "BO";
    private const string GrupoDeInformacoesAdministrativas = "AdmInfo";
    private const string GrupoDePagamentos = "Payments";
    private const string GrupoDeCartoesDeCredito = "Payments_CreditCards";
    private const string GrupoDeCheques = "Payments_Checks";
    private const string GrupoDeContas = "Payments_Accounts";
    private const string GrupoDeNotas = "Payments_Invoices";
    private const string ElementoDaLinha = "row";
    private const string ElementoDoObjeto = "Object";
    private const string ElementoDaVersao = "Version";
    /// <summary>
    /// Expected card type when the capture method has no mapping in the conversion; used by the
    /// theory on card types.
    /// </summary>
    private const string TipoDeCartaoNaoIdentificado = "";
    /// <summary>
    /// Declared as a nullable constant so it can be passed to InlineData, which takes only
    /// compile-time constants. Together with ContaContabilVazia, it lets each theory cover both the
    /// null account and the empty account.
    /// </summary>
    private const string? ContaContabilNaoInformada = null;
    private const string ContaContabilVazia = "";
    /// <summary>
    /// Must match the private method's name exactly, because the reflection lookup is by name only.
    /// If that method is renamed, GetMethod returns null and the test fails on Invoke instead of on
    /// an assertion.
    /// </summary>
    private const string MetodoQuePreencheOsCheques = "PreencherDadosDeChequesCasoNecessario";
    /// <summary>
    /// Zero-based indexes into the row lists returned by ObterLinhas.
    /// </summary>
    private const int PrimeiraPosicao = 0;
    private const int SegundaPosicao = 1;
    private const int TerceiraPosicao = 2;
    private const int PrimeiraLinha = 1;
    private const int SegundaLinha = 2;
    private const int PrimeiroDocumento = 1;
    private const int SegundoDocumento = 2;
    private const int PrimeiraParcela = 1;
    private const int SegundaParcela = 2;
    private const int QuantidadeDeCartoes = 2;
    private const string OutraObservacaoDoCheque = "Cheque alterado";
    private const string CampoDeUsuarioDeTexto = "U_Texto";
    private const string ValorDoCampoDeUsuarioDeTexto = "Valor do campo";
    private const string CampoDeUsuarioNumerico = "U_Numero";
    private const double ValorDoCampoDeUsuarioNumerico = 10.5;
    private const string CampoDeUsuarioNulo = "U_Nulo";
    /// <summary>
    /// Casting 99 gives an enum value that the theory treats as a capture method with no mapping,
    /// expecting an empty card type for it.
    /// </summary>
    private const TipoRecebimentoCartaoEnum MeioDeCapturaInexistente = (TipoRecebimentoCartaoEnum)99;
    /// <summary>
    /// Drives ObterXml into its ArgumentOutOfRangeException path; the exception's ActualValue is
    /// expected to carry this same value.
    /// </summary>
    private const ContaReceberTipoEnum TipoDeContaAReceberInexistente = (ContaReceberTipoEnum)99;
    /// <summary>
    /// Same amount as the 999.99m literal given to the changed cheque. The expected CheckSum is
    /// formatted from this constant after converting it to double.
    /// </summary>
    private const decimal OutroValorDoCheque = 999.99m;

    /// <summary>
    /// xUnit builds a new instance of the class for each test method, so every test gets its own
    /// conversion object and no state carries over between tests.
    /// </summary>
    private readonly ConversaoDeContasAReceberEmXml _conversao = new();

    /// <summary>
    /// Formatted with the invariant culture so the expected Object value does not depend on the
    /// culture of the machine running the tests.
    /// </summary>
    private static readonly string CodigoDoObjetoDeContasAReceber = 24.ToString(CultureInfo.InvariantCulture);

    [Fact]
    public void Deve_gerar_as_informacoes_administrativas_do_objeto_de_contas_a_receber()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m);

        // The administrative group is expected to hold exactly Object and then Version, with no
        // other children.
        var elementosEsperados = new List<(string, string)>
        {
            (ElementoDoObjeto, CodigoDoObjetoDeContasAReceber),
            (ElementoDaVersao, "2")
        };

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterObjetoDeNegocio(xml).Element(GrupoDeInformacoesAdministrativas)!);
    }

    [Fact]
    public void Deve_gerar_o_pagamento_de_cliente_sem_o_tipo_do_documento_quando_nao_ha_dados_do_banco()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m);

        // With no bank record, a client payment row is expected to hold the client header, then
        // the partner elements, then the cash elements. This client header helper is used instead
        // of the helper that takes a document type such as rSupplier.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);
        var objetoDeNegocio = ObterObjetoDeNegocio(xml);

        // The invoices group is expected even when the record has no notes; the assertion below
        // checks that it has no children at all.
        ValidarGrupos([GrupoDeInformacoesAdministrativas, GrupoDePagamentos, GrupoDeNotas], objetoDeNegocio);
        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(objetoDeNegocio));
        Assert.Empty(objetoDeNegocio.Element(GrupoDeNotas)!.Elements());
    }

    [Fact]
    public void Deve_gerar_o_pagamento_de_fornecedor_com_o_tipo_do_documento_e_os_dados_do_parceiro()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Fornecedor,
            "1.01.01.01",
            150.75m);

        // A supplier payment is expected to carry the rSupplier document type in its header,
        // followed by partner and cash elements as for a client.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamento(conta, "rSupplier")
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);
        var objetoDeNegocio = ObterObjetoDeNegocio(xml);

        ValidarGrupos([GrupoDeInformacoesAdministrativas, GrupoDePagamentos, GrupoDeNotas], objetoDeNegocio);
        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(objetoDeNegocio));
    }

    [Fact]
    public void Deve_gerar_o_pagamento_por_conta_sem_os_dados_do_parceiro_e_com_a_conta_do_pagamento()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Conta,
            "1.01.01.01",
            150.75m);

        // An account payment uses rAccount and carries no partner elements, so the cash elements
        // follow the header directly.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamento(conta, "rAccount")
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);
        var objetoDeNegocio = ObterObjetoDeNegocio(xml);

        // An account payment adds Payments_Accounts, placed between Payments and
        // Payments_Invoices.
        ValidarGrupos([GrupoDeInformacoesAdministrativas, GrupoDePagamentos, GrupoDeContas, GrupoDeNotas], objetoDeNegocio);
        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(objetoDeNegocio));
        // The first account row is expected to carry the 150.75 paid amount.
        ValidarElementos(
            DadosDeContaReceberParaTeste.ObterElementosDaContaDoPagamento(conta, 150.75m),
            ObterLinhas(objetoDeNegocio, GrupoDeContas).First());
    }

    [Fact]
    public void Deve_gerar_o_pagamento_por_conta_com_a_soma_dos_cartoes_e_sem_o_dinheiro_quando_ha_cartoes()
    {
        var cartoes = new List<ContaReceberCartao>
        {
            DadosDeContaReceberParaTeste.ObterCartao(1, TipoRecebimentoCartaoEnum.Regular, gerarComprovantes: true),
            DadosDeContaReceberParaTeste.ObterCartao(2, TipoRecebimentoCartaoEnum.Regular, gerarComprovantes: true)
        };

        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Conta,
            "1.01.01.01",
            150.75m,
            cartoes: cartoes);

        // Expected amount of the account row when cards exist. It differs from the 150.75 paid
        // amount, so the account row must not simply take the cash value.
        const decimal valorDaContaEsperado = 200.912m;

        var xml = _conversao.ObterXml(conta);
        var objetoDeNegocio = ObterObjetoDeNegocio(xml);

        ValidarGrupos([GrupoDeInformacoesAdministrativas, GrupoDePagamentos, GrupoDeCartoesDeCredito, GrupoDeContas, GrupoDeNotas], objetoDeNegocio);
        // Only header elements are expected in the payment row: there are no partner elements for
        // an account payment, and no cash elements once cards are present.
        ValidarElementos(DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamento(conta, "rAccount"), ObterLinhaDoPagamento(objetoDeNegocio));
        ValidarElementos(
            DadosDeContaReceberParaTeste.ObterElementosDaContaDoPagamento(conta, valorDaContaEsperado),
            ObterLinhas(objetoDeNegocio, GrupoDeContas).First());
    }

    [Fact]
    public void Deve_usar_a_conta_e_o_valor_do_dinheiro_quando_informados()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            "1.01.01.02",
            80.25m);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.02", valorDoDinheiro: 80.25m));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Theory]
    [InlineData(ContaContabilNaoInformada)]
    [InlineData(ContaContabilVazia)]
    public void Deve_usar_a_conta_contabil_no_dinheiro_quando_a_conta_do_dinheiro_nao_e_informada(string? contaContabilDoDinheiro)
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            contaContabilDoDinheiro);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_usar_a_conta_do_dinheiro_ignorando_a_conta_contabil_quando_a_conta_do_dinheiro_e_informada()
    {
        // The accounting account is padded with spaces but goes unused, because a cash account is
        // given; the expected cash account is 1.01.01.02.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "  1.01.01.01  ",
            150.75m,
            "1.01.01.02");

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.02", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_remover_os_espacos_da_conta_contabil_do_dinheiro()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "  1.01.01.01  ",
            150.75m);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_omitir_o_dinheiro_quando_o_valor_pago_e_zero()
    {
        // A paid amount of zero drops every cash element, leaving only the header and partner
        // elements in the row.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            0m);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Theory]
    [InlineData(ContaContabilNaoInformada)]
    [InlineData(ContaContabilVazia)]
    public void Deve_omitir_o_dinheiro_quando_a_conta_contabil_nao_e_informada(string? contaContabil)
    {
        // A null or empty accounting account also drops the cash elements, even with 150.75 paid,
        // since no cash account is given to fall back on.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            contaContabil,
            150.75m);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_gerar_a_transferencia_quando_o_valor_e_maior_que_zero()
    {
        // A transfer of 150.5 is expected to add its elements after the cash elements of the
        // payment row.
        var transferencia = DadosDeContaReceberParaTeste.ObterTransferencia(valorTotal: 150.5m);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            transferencia: transferencia);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDaTransferencia(transferencia));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_omitir_a_transferencia_quando_o_valor_e_zero()
    {
        // A transfer with a total of zero adds nothing, so the row matches the plain client case.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            transferencia: DadosDeContaReceberParaTeste.ObterTransferencia(valorTotal: 0m));

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m));

        var xml = _conversao.ObterXml(conta);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_enviar_somente_os_campos_fixos_e_a_conta_do_dinheiro_quando_o_pagamento_e_igual_ao_do_banco()
    {
        // Two records built from identical arguments: the first is the current state and the
        // second the bank's copy. When nothing differs, the payment row is expected to shrink to
        // the fixed elements plus the cash account. The cash amount, header and partner data are
        // then left out.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Fornecedor,
            "1.01.01.01",
            150.75m);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Fornecedor,
            "1.01.01.01",
            150.75m);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosFixosDoPagamento()
            .Append(DadosDeContaReceberParaTeste.ObterElementoDaContaDoDinheiro("1.01.01.01"));

        // The second argument is the record as held by the bank; what gets sent depends on how the
        // current record differs from it.
        var xml = _conversao.ObterXml(conta, contaDoBanco);

        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(ObterObjetoDeNegocio(xml)));
    }

    [Fact]
    public void Deve_gerar_os_cartoes_de_credito_ordenados_pela_linha_e_sem_o_dinheiro()
    {
        var primeiroCartao = DadosDeContaReceberParaTeste.ObterCartao(2, TipoRecebimentoCartaoEnum.ChipAndPin);
        var segundoCartao = DadosDeContaReceberParaTeste.ObterCartao(1, TipoRecebimentoCartaoEnum.Regular, gerarComprovantes: true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cartoes: [primeiroCartao, segundoCartao]);

        // No cash elements are expected in the payment row once cards are present.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta));

        var xml = _conversao.ObterXml(conta);
        var objetoDeNegocio = ObterObjetoDeNegocio(xml);
        var linhasDeCartaoDeCredito = ObterLinhas(objetoDeNegocio, GrupoDeCartoesDeCredito);

        ValidarGrupos([GrupoDeInformacoesAdministrativas, GrupoDePagamentos, GrupoDeCartoesDeCredito, GrupoDeNotas], objetoDeNegocio);
        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(objetoDeNegocio));
        Assert.Equal(QuantidadeDeCartoes, linhasDeCartaoDeCredito.Count);
        ValidarElementos(DadosDeContaReceberParaTeste.ObterElementosDoCartao(segundoCartao, "cr_Regular"), linhasDeCartaoDeCredito[PrimeiraPosicao]);
        // The ChipAndPin capture method is expected to be written as cr_Telephone, and Regular as
        // cr_Regular.
        ValidarElementos(DadosDeContaReceberParaTeste.ObterElementosDoCartao(primeiroCartao, "cr_Telephone"), linhasDeCartaoDeCredito[SegundaPosicao]);
    }

    /// <summary>
    /// Digitado is expected to map to cr_InternetTransaction, while an unmapped capture method
    /// yields the empty card type.
    /// </summary>
    [Theory]
    [InlineData(TipoRecebimentoCartaoEnum.Digitado, "cr_InternetTransaction")]
    [InlineData(MeioDeCapturaInexistente, TipoDeCartaoNaoIdentificado)]
    public void Deve_gerar_o_tipo_do_cartao_conforme_o_meio_de_captura(TipoRecebimentoCartaoEnum meioDeCaptura, string tipoDoCartaoEsperado)
    {
        var cartao = DadosDeContaReceberParaTeste.ObterCartao(1, meioDeCaptura, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cartoes: [cartao]);

        var xml = _conversao.ObterXml(conta);
        var linhasDeCartaoDeCredito = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeCartoesDeCredito);

        Assert.Single(linhasDeCartaoDeCredito);
        ValidarElementos(
            DadosDeContaReceberParaTeste.ObterElementosDoCartao(cartao, tipoDoCartaoEsperado),
            linhasDeCartaoDeCredito.First());
    }

    [Fact]
    public void Deve_enviar_somente_os_campos_obrigatorios_do_cartao_quando_igual_ao_do_banco()
    {
        var cartao = DadosDeContaReceberParaTeste.ObterCartao(1, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cartoes: [cartao]);
        // The bank record holds a card built from the same arguments. The card row is therefore
        // expected to keep only the elements that are always sent.
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cartoes: [DadosDeContaReceberParaTeste.ObterCartao(1, TipoRecebimentoCartaoEnum.Regular, true)]);

        var xml = _conversao.ObterXml(conta, contaDoBanco);
        var linhasDeCartaoDeCredito = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeCartoesDeCredito);

        Assert.Single(linhasDeCartaoDeCredito);
        ValidarElementos(
            DadosDeContaReceberParaTeste.ObterElementosSempreEnviadosDoCartao(cartao, "cr_Regular"),
            linhasDeCartaoDeCredito.First());
    }

    [Fact]
    public void Deve_gerar_os_cheques_com_a_conta_do_cheque_e_os_campos_de_usuario_preenchidos()
    {
        // One text field with a value and one field with null. Only the filled field is expected
        // in the cheque row, appended after the cheque's own elements.
        var camposDeUsuario = DadosDeContaReceberParaTeste.ObterCamposDeUsuario((CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto), (CampoDeUsuarioNulo, null));
        var chequeDoBanco = DadosDeContaReceberParaTeste.ObterCheque(chequeManual: true, camposDeUsuario: camposDeUsuario);
        var chequeSemCamposDeUsuario = DadosDeContaReceberParaTeste.ObterCheque();
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cheques: [chequeDoBanco, chequeSemCamposDeUsuario]);

        // Cheques add the cheque account elements to the payment row, after the cash elements.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDoCabecalhoDoPagamentoDeCliente(conta)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoParceiro(conta))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDoDinheiro(contaDoDinheiro: "1.01.01.01", valorDoDinheiro: 150.75m))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDaContaDoCheque(conta));

        // The manual cheque is expected to carry the manual-cheque element, then the non-null user
        // field. The second cheque is expected with only its plain elements.
        var elementosEsperadosDoPrimeiroCheque = DadosDeContaReceberParaTeste.ObterElementosDoCheque(chequeDoBanco, DadosDeContaReceberParaTeste.ObterElementoDoChequeManual())
            .Append((CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto));

        var xml = _conversao.ObterXml(conta);
        var objetoDeNegocio = ObterObjetoDeNegocio(xml);
        var linhasDeChequeDoPagamento = ObterLinhas(objetoDeNegocio, GrupoDeCheques);

        // The cheques group is expected between Payments and Payments_Invoices.
        ValidarGrupos([GrupoDeInformacoesAdministrativas, GrupoDePagamentos, GrupoDeCheques, GrupoDeNotas], objetoDeNegocio);
        ValidarElementos(elementosEsperados, ObterLinhaDoPagamento(objetoDeNegocio));
        // One row per cheque, in the same order as the cheques were given.
        Assert.Equal(conta.Cheques!.Count, linhasDeChequeDoPagamento.Count);
        ValidarElementos(elementosEsperadosDoPrimeiroCheque, linhasDeChequeDoPagamento[PrimeiraPosicao]);
        ValidarElementos(DadosDeContaReceberParaTeste.ObterElementosDoCheque(chequeSemCamposDeUsuario), linhasDeChequeDoPagamento[SegundaPosicao]);
    }

    [Fact]
    public void Deve_enviar_somente_os_campos_do_cheque_diferentes_do_banco()
    {
        // The current cheque differs from the bank one only by amount and remark. The row is
        // expected to hold just Details and CheckSum, in that order, with every other element left
        // out.
        var cheque = DadosDeContaReceberParaTeste.ObterCheque(
            chequeManual: true,
            valor: 999.99m,
            observacao: OutraObservacaoDoCheque);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cheques: [cheque]);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cheques: [DadosDeContaReceberParaTeste.ObterCheque(chequeManual: true)]);
        // CheckSum is expected in the format FormatarValor gives to the double value of 999.99.
        // Details comes before CheckSum in the row.
        var elementosEsperados = new List<(string, string)>
        {
            ("Details", OutraObservacaoDoCheque),
            ("CheckSum", DadosDeContaReceberParaTeste.FormatarValor(Convert.ToDouble(OutroValorDoCheque)))
        };

        var xml = _conversao.ObterXml(conta, contaDoBanco);
        var linhasDeChequeDoPagamento = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeCheques);

        Assert.Single(linhasDeChequeDoPagamento);
        ValidarElementos(elementosEsperados, linhasDeChequeDoPagamento.First());
    }

    /// <summary>
    /// Invoice, DownPayment and JournalEntry documents are expected to map to their note types and
    /// to include the installment element.
    /// </summary>
    [Theory]
    [InlineData(ObjetoDeDocumentoEnum.Invoice, "it_Invoice")]
    [InlineData(ObjetoDeDocumentoEnum.DownPayment, "it_DownPayment")]
    [InlineData(ObjetoDeDocumentoEnum.JournalEntry, "it_JournalEntry")]
    public void Deve_gerar_a_nota_com_a_parcela_conforme_o_tipo_do_documento(ObjetoDeDocumentoEnum tipoDoDocumento, string tipoDaNotaEsperado)
    {
        var nota = DadosDeContaReceberParaTeste.ObterNota(tipoDoDocumento);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [nota]);

        // Expected note row: the note elements with the installment element, then the cost centers
        // taken from the record.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDaNota(nota, tipoDaNotaEsperado, DadosDeContaReceberParaTeste.ObterElementoDaParcelaDaNota(nota))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDosCentrosDeCusto(conta));

        var xml = _conversao.ObterXml(conta);
        var linhasDaNota = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeNotas);

        Assert.Single(linhasDaNota);
        ValidarElementos(elementosEsperados, linhasDaNota.First());
    }

    /// <summary>
    /// CreditMemo maps to it_CredItnote and Order to it_JournalEntry. Neither is expected to carry
    /// the installment element.
    /// </summary>
    [Theory]
    [InlineData(ObjetoDeDocumentoEnum.CreditMemo, "it_CredItnote")]
    [InlineData(ObjetoDeDocumentoEnum.Order, "it_JournalEntry")]
    public void Deve_gerar_a_nota_sem_a_parcela_conforme_o_tipo_do_documento(ObjetoDeDocumentoEnum tipoDoDocumento, string tipoDaNotaEsperado)
    {
        var nota = DadosDeContaReceberParaTeste.ObterNota(tipoDoDocumento);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [nota]);

        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDaNota(nota, tipoDaNotaEsperado)
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDosCentrosDeCusto(conta));

        var xml = _conversao.ObterXml(conta);
        var linhasDaNota = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeNotas);

        Assert.Single(linhasDaNota);
        ValidarElementos(elementosEsperados, linhasDaNota.First());
    }

    [Fact]
    public void Deve_gerar_as_notas_ordenadas_pelo_documento_e_pela_parcela()
    {
        // The notes are passed as (2, 1), (1, 2), (1, 1) and expected back as (1, 1), (1, 2), (2,
        // 1), sorted by the first number and then by the second.
        var segundoDocumento = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice, 2, 1);
        var primeiraParcelaDoPrimeiroDocumento = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice, 1, 2);
        var primeiraParcela = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice, 1, 1);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [segundoDocumento, primeiraParcelaDoPrimeiroDocumento, primeiraParcela]);

        var xml = _conversao.ObterXml(conta);
        var linhasDaNota = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeNotas);

        // One row per note is expected, with none dropped or merged.
        Assert.Equal(conta.Notas!.Count, linhasDaNota.Count);
        ValidarNota(primeiraParcela, conta, linhasDaNota[PrimeiraPosicao]);
        ValidarNota(primeiraParcelaDoPrimeiroDocumento, conta, linhasDaNota[SegundaPosicao]);
        ValidarNota(segundoDocumento, conta, linhasDaNota[TerceiraPosicao]);
    }

    [Fact]
    public void Deve_gerar_os_campos_de_usuario_preenchidos_da_nota()
    {
        // Text, numeric and null user fields, used to check which of them reach the note row and
        // in what form.
        var camposDeUsuario = DadosDeContaReceberParaTeste.ObterCamposDeUsuario(
            (CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto),
            (CampoDeUsuarioNumerico, ValorDoCampoDeUsuarioNumerico),
            (CampoDeUsuarioNulo, null));
        var nota = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice, camposDeUsuario: camposDeUsuario);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [nota]);

        // The user fields follow the cost centers. The numeric field is expected in the format
        // FormatarValor gives it, and the null field is left out.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDaNota(nota, "it_Invoice", DadosDeContaReceberParaTeste.ObterElementoDaParcelaDaNota(nota))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDosCentrosDeCusto(conta))
            .Append((CampoDeUsuarioDeTexto, ValorDoCampoDeUsuarioDeTexto))
            .Append((CampoDeUsuarioNumerico, DadosDeContaReceberParaTeste.FormatarValor(ValorDoCampoDeUsuarioNumerico)));

        var xml = _conversao.ObterXml(conta);
        var linhasDaNota = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeNotas);

        Assert.Single(linhasDaNota);
        ValidarElementos(elementosEsperados, linhasDaNota.First());
    }

    [Fact]
    public void Deve_enviar_somente_os_campos_obrigatorios_e_os_centros_de_custo_da_nota_quando_igual_a_do_banco()
    {
        var nota = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [nota]);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice)]);

        // When the note equals the bank's note, the row shrinks to the elements that are always
        // sent, but the record's cost centers are still expected.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosSempreEnviadosDaNota(nota, "it_Invoice")
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDosCentrosDeCusto(conta));

        var xml = _conversao.ObterXml(conta, contaDoBanco);
        var linhasDaNota = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeNotas);

        Assert.Single(linhasDaNota);
        ValidarElementos(elementosEsperados, linhasDaNota.First());
    }

    /// <summary>
    /// Each case supplies a bank card that differs from the current card in one key, either the
    /// line or the receipt. The current card is then expected to be sent with all its elements, as
    /// if it were new.
    /// </summary>
    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterCartoesDoBancoComUmaChaveDiferente), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Deve_enviar_todos_os_campos_do_cartao_quando_a_linha_ou_o_comprovante_difere_do_banco(ContaReceberCartao cartaoDoBanco)
    {
        var cartao = DadosDeContaReceberParaTeste.ObterCartao(1, TipoRecebimentoCartaoEnum.Regular, true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cartoes: [cartao]);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cartoes: [cartaoDoBanco]);

        var xml = _conversao.ObterXml(conta, contaDoBanco);
        var linhasDeCartaoDeCredito = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeCartoesDeCredito);

        Assert.Single(linhasDeCartaoDeCredito);
        ValidarElementos(DadosDeContaReceberParaTeste.ObterElementosDoCartao(cartao, "cr_Regular"), linhasDeCartaoDeCredito.First());
    }

    /// <summary>
    /// Each case supplies a bank cheque that differs in one key, such as bank, account, branch or
    /// accounting account. The full cheque, including the manual-cheque element, is then expected.
    /// </summary>
    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterChequesDoBancoComUmaChaveDiferente), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Deve_enviar_todos_os_campos_do_cheque_quando_o_banco_a_conta_a_agencia_ou_a_conta_contabil_difere_do_banco(ContaAReceberCheque chequeDoBanco)
    {
        var cheque = DadosDeContaReceberParaTeste.ObterCheque(chequeManual: true);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cheques: [cheque]);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            cheques: [chequeDoBanco]);

        var xml = _conversao.ObterXml(conta, contaDoBanco);
        var linhasDeChequeDoPagamento = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeCheques);

        Assert.Single(linhasDeChequeDoPagamento);
        ValidarElementos(DadosDeContaReceberParaTeste.ObterElementosDoCheque(cheque, DadosDeContaReceberParaTeste.ObterElementoDoChequeManual()), linhasDeChequeDoPagamento.First());
    }

    /// <summary>
    /// Each case supplies a bank note that differs in document or installment. The current note is
    /// then expected in full, with its installment and cost centers.
    /// </summary>
    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterNotasDoBancoComUmaChaveDiferente), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Deve_enviar_todos_os_campos_da_nota_quando_o_documento_ou_a_parcela_difere_do_banco(ContaReceberNota notaDoBanco)
    {
        var nota = DadosDeContaReceberParaTeste.ObterNota(ObjetoDeDocumentoEnum.Invoice);
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [nota]);
        var contaDoBanco = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m,
            notas: [notaDoBanco]);

        var xml = _conversao.ObterXml(conta, contaDoBanco);
        var linhasDaNota = ObterLinhas(ObterObjetoDeNegocio(xml), GrupoDeNotas);

        Assert.Single(linhasDaNota);
        ValidarNota(nota, conta, linhasDaNota.First());
    }

    [Theory]
    [MemberData(nameof(DadosDeContaReceberParaTeste.ObterContasSemCheques), MemberType = typeof(DadosDeContaReceberParaTeste))]
    public void Nao_deve_preencher_os_cheques_quando_a_conta_ou_os_cheques_nao_sao_informados(ContaReceber contaSemCheques)
    {
        // Passed as the second argument, while the first comes from ObterContasSemCheques. The
        // argument order must match the private method's parameters.
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(
            ContaReceberTipoEnum.Cliente,
            "1.01.01.01",
            150.75m);
        var xml = new StringBuilder();
        // The method is looked up by name among non-public instance methods. If an overload with
        // that name appears, GetMethod throws AmbiguousMatchException.
        var metodo = typeof(ConversaoDeContasAReceberEmXml).GetMethod(MetodoQuePreencheOsCheques, BindingFlags.Instance | BindingFlags.NonPublic)!;

        // Invoke wraps any exception thrown inside the method in TargetInvocationException, so a
        // failure there surfaces as that type and not as the original exception.
        metodo.Invoke(_conversao, [contaSemCheques, conta, xml]);

        // Nothing is expected to have been appended to the builder.
        Assert.Empty(xml.ToString());
    }

    [Fact]
    public void Deve_lancar_excecao_quando_o_tipo_da_conta_a_receber_nao_e_suportado()
    {
        var conta = DadosDeContaReceberParaTeste.ObterContaReceber(TipoDeContaAReceberInexistente, "1.01.01.01", 150.75m);

        // ObterXml is expected to reject the unsupported type with ArgumentOutOfRangeException,
        // rather than produce XML.
        var excecao = Assert.Throws<ArgumentOutOfRangeException>(() => _conversao.ObterXml(conta));

        Assert.Equal(TipoDeContaAReceberInexistente, excecao.ActualValue);
    }

    private static XElement ObterObjetoDeNegocio(string xml)
    {
        // Parses the whole output and steps to the BO element under the root. XDocument.Parse
        // throws on malformed XML. A missing BO reaches callers as null despite the null-forgiving
        // operator, and fails there with NullReferenceException.
        return XDocument.Parse(xml).Root!.Element(GrupoDoObjetoDeNegocio)!;
    }

    private static XElement ObterLinhaDoPagamento(XElement objetoDeNegocio)
    {
        // Only the first row of the Payments group is taken.
        return ObterLinhas(objetoDeNegocio, GrupoDePagamentos).First();
    }

    /// <summary>
    /// Obtém as linhas do grupo informado preservando a ordem em que aparecem no XML.
    /// </summary>
    private static List<XElement> ObterLinhas(XElement objetoDeNegocio, string grupo)
    {
        // Reads only the direct row children of the group. If the group is missing, Element
        // returns null and the call fails with NullReferenceException.
        return objetoDeNegocio.Element(grupo)!.Elements(ElementoDaLinha).ToList();
    }

    private static void ValidarGrupos(IEnumerable<string> gruposEsperados, XElement objetoDeNegocio)
    {
        // Compares the full ordered list of group names, so a missing, extra or reordered group
        // fails the test.
        Assert.Equal(gruposEsperados.ToList(), objetoDeNegocio.Elements().Select(grupo => grupo.Name.LocalName).ToList());
    }

    private static void ValidarElementos(IEnumerable<(string Nome, string Valor)> elementosEsperados, XElement elementoDoXml)
    {
        // Reads only direct children. Value joins all descendant text, and names are taken by
        // LocalName, so namespaces play no part.
        var elementosDoXml = elementoDoXml.Elements()
            .Select(elemento => (elemento.Name.LocalName, elemento.Value))
            .ToList();

        // Assert.Equal on the two lists checks count, order and each pair. Tuple element names do
        // not affect equality, so the named expected pairs match the unnamed pairs read from the
        // XML.
        Assert.Equal(elementosEsperados.ToList(), elementosDoXml);
    }

    /// <summary>
    /// Valida uma nota já localizada no XML, independentemente da ordem de geração.
    /// </summary>
    private static void ValidarNota(ContaReceberNota notaEsperada, ContaReceber conta, XElement linhaDaNota)
    {
        // Always expects it_Invoice with an installment element, so it fits only notes built as
        // Invoice, which is how every caller builds them. The record's cost centers follow the
        // note elements.
        var elementosEsperados = DadosDeContaReceberParaTeste.ObterElementosDaNota(notaEsperada, "it_Invoice", DadosDeContaReceberParaTeste.ObterElementoDaParcelaDaNota(notaEsperada))
            .Concat(DadosDeContaReceberParaTeste.ObterElementosDosCentrosDeCusto(conta));

        ValidarElementos(elementosEsperados, linhaDaNota);
    }
}
