/*
 * Runs each acquirer's web-service reader against a mocked communicator and checks the card
 * transactions it adds to the reconciliation object it was handed. Each test builds a
 * ConciliacaoCartaoWebService with the operation date and, where the reader needs them, the base
 * URL and acquirer contracts. It then sets the reader's ConciliacaoDeCartao and
 * ComunicadorWebService and calls LeiaRetornoDoWebService once. The stub builds each answer from
 * the path, parameters or paging cursor the reader left on the communicator before calling
 * ObtenhaResposta, so paging and date windows are tested by what comes back. Results are read from
 * conciliacao.TransacaoDeCartao.
 */
using System.Net;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10.BancoRendimentoCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30;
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
        var comunicador = new Mock<IComunicadorWebService>();
        // Without this, a Moq mock drops property writes, so the reader's WsApi and WsParams would
        // read back as defaults when the answer is built.
        comunicador.SetupAllProperties();
        // Set after SetupAllProperties so the values are kept; the reader can then add its query
        // parameters and headers to live dictionaries instead of null.
        comunicador.Object.WsParams = new Dictionary<string, object>();
        comunicador.Object.WsHeaders = new Dictionary<string, string>();
        // The lambda runs on every call, so each request is answered from WsApi as it stands at
        // that moment; resposta may return a RestResponse or an acquirer's own result object.
        comunicador.Setup(c => c.ObtenhaResposta()).Returns(() => resposta(comunicador.Object.WsApi));
        return comunicador.Object;
    }

    /// <summary>A 200 answer with the given JSON body.</summary>
    private static RestResponse Json(string corpo) =>
        new() { StatusCode = HttpStatusCode.OK, ResponseStatus = ResponseStatus.Completed, Content = corpo };

    [Fact]
    public void Banco_rendimento_le_a_venda_paga_em_parcelas_como_credito_parcelado()
    {
        // The contract matches the sale's Conta "1234-5"; the sale is paid, 300.00 in total with
        // 291.00 to receive, over 3 instalments.
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), ContratosAdquirente = ["1234-5"] };
        var venda = new RegistroGridViewGerenciador
        {
            Id = 1, Status = StatusOperacao.Pago, DataHoraEfetivacao = "01/12/2026", DataCreditoDeposito = "31/12/2026", Parcelas = "3",
            Conta = "1234-5", Bandeira = "VISA", ValorTotal = 300.00m, ValorTotalPagar = "291.00"
        };
        // This stub ignores the path and hands the reader a ready RetornoBuscaOperacoes rather
        // than a RestResponse.
        var leitor = new RetornoBancoRendimento10
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(_ => new RetornoBuscaOperacoes { Sucesso = true, Operacoes = [venda] })
        };

        leitor.LeiaRetornoDoWebService();

        var transacao = Assert.Single(conciliacao.TransacaoDeCartao);
        // Parcelas "3" on a paid sale must give the credit-in-instalments type and three
        // instalment entries.
        Assert.Equal((TipoDeOperacao.CreditoParceladoLojaPago, 3), (transacao.TipoDeOperacao, transacao.Parcelas.Count));
    }

    [Fact]
    public void Stripe_le_uma_vez_a_fatura_criada_e_vencida_no_dia_com_o_imposto_em_reais()
    {
        // Amounts are in cents, and created and due_date carry the same value; the test expects a
        // single sale from this one invoice.
        const string fatura = """{"data":[{"id":"in_1","status":"paid","created":1765800000,"due_date":1765800000,"total":10500,"total_excluding_tax":10000,"tax":500,"lines":{"total_count":0,"data":[]}}]}""";
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2025, 12, 15), WsUrl = "https://api.stripe.com/v1/" };
        // Every path but invoices answers an empty list, so the sale can only come from the
        // invoice.
        var leitor = new RetornoStripeV10
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(caminho => Json(caminho.StartsWith("invoices") ? fatura : """{"data":[]}"""))
        };

        leitor.LeiaRetornoDoWebService();

        var venda = Assert.Single(conciliacao.TransacaoDeCartao);
        // 10500 cents gives 105.00 sold, 10000 gives 100.00 net, tax 500 gives 5.00 discount, and
        // 500 / 10000 × 100 gives the 5.00 percent.
        Assert.Equal((105.00m, 100.00m, 5.00m, 5.00m), (venda.ValorVenda, venda.ValorLiquido, venda.ValorTaxaDeDesconto, venda.PercentualTaxaDeDesconto));
    }

    [Fact]
    public void Stripe_le_todas_as_paginas_das_transferencias_do_dia()
    {
        // Only transfers paths return data; every other path gets an empty list.
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2025, 12, 15), WsUrl = "https://api.stripe.com/v1/" };
        var leitor = new RetornoStripeV10
        {
            ConciliacaoDeCartao = conciliacao,
            // The server gives one transfer a page; the second comes after the first's id.
            ComunicadorWebService = Comunicador(caminho => Json(!caminho.StartsWith("transfers") ? """{"data":[]}"""
                : caminho.EndsWith("starting_after=tr_1") ? """{"data":[{"id":"tr_2","created":1765800000,"amount":200}],"has_more":false}"""
                : """{"data":[{"id":"tr_1","created":1765800000,"amount":100}],"has_more":true}"""))
        };

        leitor.LeiaRetornoDoWebService();

        // Both pages appear, in order and without repetition, which requires the reader to follow
        // has_more and put starting_after with the last id into the path.
        Assert.Equal(["tr_1", "tr_2"], conciliacao.TransacaoDeCartao.Select(t => t.NumeroDocNsu));
    }

    [Fact]
    public void Pag_seguro_informa_o_liquido_das_demais_parcelas()
    {
        // This row is instalment 2 of 3 with 291 net; 291 / 3 gives the expected 97.00 for the
        // remaining instalments, and the first-instalment net stays 0 because this is not
        // instalment 1.
        const string movimento = """{"detalhes":[{"movimento_api_codigo":"M1","tipo_evento":"1","codigo_transacao":"T1","codigo_venda":"V1","valor_total_transacao":"300","pagamento_prazo":"P","parcela":"2","quantidade_parcela":"3","data_venda_ajuste":"2026-12-01","data_inicial_transacao":"2026-11-01","data_prevista_pagamento":"2026-12-01","data_movimentacao":"2026-12-01","valor_liquido_transacao":"291","meio_pagamento":"3","instituicao_financeira":"VISA","nsu":"123","taxa_antecipacao":"0","valor_liquido_antecipacao":"0"}],"pagination":{"totalPages":"1"}}""";
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), ContratosAdquirente = ["LOJA1"] };
        // Only the path ending in tipoMovimento=1 yields the row; other movement types answer
        // empty with a single page.
        var leitor = new RetornoPagSeguroV20
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(caminho => Json(caminho.EndsWith("tipoMovimento=1") ? movimento : """{"detalhes":[],"pagination":{"totalPages":"1"}}"""))
        };

        leitor.LeiaRetornoDoWebService();

        var parcela = Assert.Single(conciliacao.TransacaoDeCartao);
        Assert.Equal((97.00m, 0m), (parcela.ValorLiquidoDemaisParcelas, parcela.ValorLiquidoParcela1));
    }

    [Fact]
    public void Mercado_pago_le_todas_as_paginas_dos_pagamentos_liberados_no_dia()
    {
        // Each payment nets 97.01 of 100.00 after a 2.99 fee; only the id differs between them.
        static string Pagamento(string id) => $$$"""{"id":"{{{id}}}","date_created":"2026-12-01T10:00:00Z","money_release_date":"2026-12-01T10:00:00Z","status":"approved","payment_type_id":"credit_card","transaction_amount":"100.00","installments":"1","transaction_details":{"net_received_amount":97.01},"fee_details":[{"amount":2.99}],"payment_method":{"type":"credit_card"}}""";
        var pagamentos = new[] { Pagamento("P1"), Pagamento("P2"), Pagamento("P3") };
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), WsUrl = "https://api.mercadopago.com/", ContratosAdquirente = ["LOJA1"] };
        // Declared before assignment because the stub reads its own WsParams; the lambda only runs
        // when the reader calls it, after the assignment below.
        IComunicadorWebService comunicador = null!;
        comunicador = Comunicador(_ =>
        {
            // The server gives at most two results a page from the offset asked for.
            var offset = Convert.ToInt32(comunicador.WsParams.GetValueOrDefault("offset", 0));
            // With total 3 and limit 2, the reader must ask for offset 0 (P1, P2) and then offset
            // 2 (P3); an offset it never sets reads as 0.
            return Json($$"""{"paging":{"total":3,"limit":2,"offset":{{offset}}},"results":[{{string.Join(",", pagamentos.Skip(offset).Take(2))}}]}""");
        });
        var leitor = new RetornoMercadoPago { ConciliacaoDeCartao = conciliacao, ComunicadorWebService = comunicador };

        leitor.LeiaRetornoDoWebService();

        // Order and count show that no page was skipped or read twice.
        Assert.Equal(["P1", "P2", "P3"], conciliacao.TransacaoDeCartao.Select(t => t.TransacaoId));
    }

    [Fact]
    public void Yapay_le_as_parcelas_agendadas_ao_longo_do_dia_de_operacao()
    {
        // An instalment at 14:00 UTC of the operation day, in epoch milliseconds.
        var dataDaParcela = new DateTimeOffset(2026, 12, 1, 14, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
        // The date is in epoch milliseconds while the window parameters are in seconds, hence the
        // multiplication by 1000 in the stub.
        var parcela = $$$"""{"id":7,"transaction_id":"T1","order_number":"O1","date":{{{dataDaParcela}}},"amount":97.00,"integral_amount":100.00,"split":{"current":1,"total":1},"status":{"id":2}}""";
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), WsUrl = "https://api.yapay.test/v3/sales", ContratosAdquirente = ["LOJA1"] };
        IComunicadorWebService comunicador = null!;
        // The window values are cast to string, so the reader has to pass them as strings; a
        // missing key makes the stub throw KeyNotFoundException.
        comunicador = Comunicador(_ =>
        {
            // The server gives the instalments dated from start_date to end_date, in seconds.
            var noPeriodo = long.Parse((string)comunicador.WsParams["start_date"]) * 1000 <= dataDaParcela
                            && dataDaParcela <= long.Parse((string)comunicador.WsParams["end_date"]) * 1000;
            // Outside the window the data list is empty, so one transaction only appears if the
            // reader's window covers 14:00 UTC of the operation day.
            return Json($$"""{"pagination":{"current_page":0,"per_page":1000,"page_amount":1,"count":1},"data":[{{(noPeriodo ? parcela : "")}}]}""");
        });
        var leitor = new RetornoYapayV30 { ConciliacaoDeCartao = conciliacao, ComunicadorWebService = comunicador };

        leitor.LeiaRetornoDoWebService();

        var transacao = Assert.Single(conciliacao.TransacaoDeCartao);
        // The NSU is expected from transaction_id, and the net from amount (97.00) rather than
        // integral_amount (100.00).
        Assert.Equal(("T1", 97.00m), (transacao.NumeroDocNsu, transacao.ValorLiquido));
    }

    [Fact]
    public void Yapay_para_com_erro_quando_o_servidor_responde_outro_status_com_corpo()
    {
        var conciliacao = new ConciliacaoCartaoWebService { DataDeOperacao = new DateTime(2026, 12, 1), WsUrl = "https://api.yapay.test/v3/sales" };
        // The response completed and has a JSON body, so only the 500 status tells the reader the
        // call failed.
        var leitor = new RetornoYapayV30
        {
            ConciliacaoDeCartao = conciliacao,
            ComunicadorWebService = Comunicador(_ => new RestResponse { StatusCode = HttpStatusCode.InternalServerError, ResponseStatus = ResponseStatus.Completed, Content = """{"error":"indisponivel"}""" })
        };

        // Assert.Throws accepts only System.Exception itself, not a subtype, and the message has
        // to carry the status code.
        var erro = Assert.Throws<Exception>(() => leitor.LeiaRetornoDoWebService());
        Assert.Contains("500", erro.Message);
    }
}
