/*
 * Drives each web-service reader with a mocked IComunicadorWebService, so no network call is made,
 * and checks the card transactions the reader adds to a ConciliacaoCartaoWebService. Each test
 * sets DataDeOperacao, plus ContratosAdquirente or WsUrl where that reader needs them, assigns the
 * conciliation and the communicator to the reader, calls LeiaRetornoDoWebService, and reads
 * TransacaoDeCartao. The communicator picks its answer from the WsApi path the reader set last, so
 * one mock can serve several endpoints, and Json wraps a body in a completed 200 response.
 */
using System.Net;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10.BancoRendimentoCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10;
using Moq;
using RestSharp;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoDeCartao;

/// <summary>
/// An acquirer's answers as the reader of its web service turns them into card transactions for
/// the --mult-importacao-retorno-cartao job; the communicator answers each request path.
/// </summary>
public class TestesDosLeitoresDeWebService
{
    /// <summary>A communicator that gives each request the answer for its path.</summary>
    private static IComunicadorWebService Comunicador(Func<string, object> resposta)
    {
        // SetupAllProperties makes every property a plain stored value, so WsApi, WsParams and
        // WsHeaders keep whatever the reader writes; the two dictionaries start out empty rather
        // than null.
        var comunicador = new Mock<IComunicadorWebService>();
        comunicador.SetupAllProperties();
        comunicador.Object.WsParams = new Dictionary<string, object>();
        comunicador.Object.WsHeaders = new Dictionary<string, string>();
        // Returns is given a lambda, so WsApi is read on every ObtenhaResposta call rather than
        // once at setup, and the answer follows whichever path the reader set just before the
        // call.
        comunicador.Setup(c => c.ObtenhaResposta()).Returns(() => resposta(comunicador.Object.WsApi));
        return comunicador.Object;
    }

    /// <summary>A 200 answer with the given JSON body.</summary>
    private static RestResponse Json(string corpo) =>
        new() { StatusCode = HttpStatusCode.OK, ResponseStatus = ResponseStatus.Completed, Content = corpo };

    [Fact]
    public void Banco_rendimento_le_a_venda_paga_em_parcelas_como_credito_parcelado()
    {
        // The sale's Conta 1234-5 matches the only acquirer contract given.
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), ContratosAdquirente = ["1234-5"] };
        // Parcelas is the string 3, with ValorTotal 300.00 and ValorTotalPagar 291.00; the reader
        // has to turn this paid sale into a CreditoParceladoLojaPago transaction with three parcel
        // entries.
        var venda = new RegistroGridViewGerenciador
        {
            Id = 1, Status = StatusOperacao.Pago, DataHoraEfetivacao = "01/12/2026", DataCreditoDeposito = "31/12/2026", Parcelas = "3",
            Conta = "1234-5", Bandeira = "VISA", ValorTotal = 300.00m, ValorTotalPagar = "291.00"
        };
        var leitor = new RetornoBancoRendimento10
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(_ => new RetornoBuscaOperacoes { Sucesso = true, Operacoes = [venda] })
        };

        leitor.LeiaRetornoDoWebService();

        var transacao = Assert.Single(conciliacao.TransacaoDeCartao);
        Assert.Equal((TipoDeOperacao.CreditoParceladoLojaPago, 3), (transacao.TipoDeOperacao, transacao.Parcelas.Count));
    }

    [Fact]
    public void Stripe_le_uma_vez_a_fatura_criada_e_vencida_no_dia_com_o_imposto_em_reais()
    {
        // The invoice amounts are in cents: total 10500 becomes ValorVenda 105.00,
        // total_excluding_tax 10000 becomes ValorLiquido 100.00, and tax 500 becomes the 5.00 fee.
        // The expected percentage of 5.00 is 500 over 10000, not over 10500. created and due_date
        // hold the same value, and the invoice must be read only once.
        const string fatura = """{"data":[{"id":"in_1","status":"paid","created":1765800000,"due_date":1765800000,"total":10500,"total_excluding_tax":10000,"tax":500,"lines":{"total_count":0,"data":[]}}]}""";
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2025, 12, 15), WsUrl = "https://api.stripe.com/v1/" };
        var leitor = new RetornoStripeV10
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(caminho => Json(caminho.StartsWith("invoices") ? fatura : """{"data":[]}"""))
        };

        leitor.LeiaRetornoDoWebService();

        var venda = Assert.Single(conciliacao.TransacaoDeCartao);
        Assert.Equal((105.00m, 100.00m, 5.00m, 5.00m), (venda.ValorVenda, venda.ValorLiquido, venda.ValorTaxaDeDesconto, venda.PercentualTaxaDeDesconto));
    }

    [Fact]
    public void Pag_seguro_informa_o_liquido_das_demais_parcelas()
    {
        // This is installment 2 of 3 with a net of 291, so ValorLiquidoDemaisParcelas is expected
        // as 291 / 3 = 97.00 and ValorLiquidoParcela1 as 0. totalPages 1 ends paging after the
        // first page.
        const string movimento = """{"detalhes":[{"movimento_api_codigo":"M1","tipo_evento":"1","codigo_transacao":"T1","codigo_venda":"V1","valor_total_transacao":"300","pagamento_prazo":"P","parcela":"2","quantidade_parcela":"3","data_venda_ajuste":"2026-12-01","data_inicial_transacao":"2026-11-01","data_prevista_pagamento":"2026-12-01","data_movimentacao":"2026-12-01","valor_liquido_transacao":"291","meio_pagamento":"3","instituicao_financeira":"VISA","nsu":"123","taxa_antecipacao":"0","valor_liquido_antecipacao":"0"}],"pagination":{"totalPages":"1"}}""";
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), ContratosAdquirente = ["LOJA1"] };
        var leitor = new RetornoPagSeguroV20
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(caminho => Json(caminho.EndsWith("tipoMovimento=1") ? movimento : """{"detalhes":[],"pagination":{"totalPages":"1"}}"""))
        };

        leitor.LeiaRetornoDoWebService();

        var parcela = Assert.Single(conciliacao.TransacaoDeCartao);
        Assert.Equal((97.00m, 0m), (parcela.ValorLiquidoDemaisParcelas, parcela.ValorLiquidoParcela1));
    }
}
