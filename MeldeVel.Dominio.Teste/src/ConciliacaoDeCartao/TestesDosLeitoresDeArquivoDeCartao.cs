/*
 * Feeds acquirers' return files to their readers and checks the card transactions those readers
 * add to ConciliacaoCartao.TransacaoDeCartao. Content comes either as an in-memory UTF-8 stream of
 * CRLF-joined lines or as a temporary file read by path. Readers are given a ConciliacaoCartao
 * built with three nulls through their ConciliacaoDeCartao property. Other tests cover layout
 * identification from the header, Fiserv JSON read through name-and-header identification, and
 * FileHelpers parsing of Fiserv's fixed-width trailers. Amount fields carry two implied decimals,
 * so "0000000010000" reads as 100.00.
 */
using System.Text;
using FileHelpers;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._03VendaV15;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoDeCartao;

/// <summary>
/// An acquirer's return file as its reader turns it into card transactions for the
/// --mult-importacao-retorno-cartao job, and the header check that picks the reader.
/// </summary>
public class TestesDosLeitoresDeArquivoDeCartao
{
    /// <summary>The lines of a file, as the job hands its content to the reader.</summary>
    private static MemoryStream Conteudo(params string[] linhas) => new(Encoding.UTF8.GetBytes(string.Join("\r\n", linhas)));

    [Fact]
    public void Identifica_o_layout_pelo_header_que_vem_depois_de_uma_linha_curta()
    {
        // The layout identifier works over the real layout service, with no mocks.
        var identificador = new ConciliacaoDeCartaoIdentificaLayout(new ServicoDeLayoutDeConciliacaoDeCartao());

        // An empty line and a short text line come before the Pago header. The identifier must
        // look past them and still return V1.07.
        var layout = identificador.IdentiLayoutDeConciliacaoDeCartao("pago.txt",
            Conteudo("", "EXTRATO DE CONCILIACAO", "0" + "PAGO SA".PadRight(30) + "20261212" + "LOJA0001".PadRight(20)));

        Assert.Equal("V1.07", layout.CodigoDoLayout);
    }

    [Fact]
    public void Cielo_le_a_venda_do_arquivo_que_traz_reserva_financeira()
    {
        var conciliacao = new ConciliacaoCartao(null, null, null);
        // The same 100-character key appears in both the sale and the reserve record.
        var chaveUr = "UR0001".PadRight(100);
        var linhaDaVenda = "E" + "1234567890" + "411111" + "1111" + "01" + chaveUr + "0".PadLeft(22, '0') + "123456" + "654321" + "0".PadLeft(15, '0')
                    + "000000001" + "01" + "00" + "001" + "01" + "001" + "001" + "14122026" + "101500" + "15122026"
                    + string.Concat(Enumerable.Repeat("0000000010000", 2)) + string.Concat(Enumerable.Repeat("0000000000000", 2)) + "0000000010000"
                    + "000" + "TERM0001" + new string(' ', 40);
        // The reserve line carries 50.00 ("0000000005000"), yet only one transaction results and
        // its net stays 100.00. The reserve record therefore adds no transaction and leaves the
        // sale's amount unchanged.
        var linhaDaReserva = "R" + "1234567890" + "12345678000190" + "001" + "1234567890" + "+" + "0000000005000" + chaveUr + "15122026" + "1234567890" + new string('0', 80);

        new Retorno03CieloVendasV15 { ConciliacaoDeCartao = conciliacao }.LeiaArquivoDeRetorno("cielo.txt", Conteudo(linhaDaVenda, linhaDaReserva));

        var venda = Assert.Single(conciliacao.TransacaoDeCartao);
        // Both the branch number and the net amount come from the sale record, the "E" line.
        Assert.Equal(("1234567890", 100.00m), (venda.NumeroFilial, venda.ValorLiquido));
    }

    [Fact]
    public void Fiserv_le_o_pagamento_do_arquivo_que_traz_antecipacoes_e_chargeback()
    {
        var conciliacao = new ConciliacaoCartao(null, null, null);

        // Only record 021 describes a receipt, with gross 10000 and net 9750. Records 032, 033,
        // 034, 200 and 999 carry a single field, and the reader must pass them without failing or
        // adding a transaction.
        new RetornoFiservPagamentoV704 { ConciliacaoDeCartao = conciliacao }.LeiaArquivoDeRetorno("fiserv.csv", Conteudo(
            "000,20261215060000,FISERV,Movimento Financeiro", "020,OC1,15122026,0001,033,14122026",
            "021,OC1,15122026,250,10000,14122026,VISA,123456789,CV1,12345,CTRL1,9750,AUT1,411111******1111,CREDITO,101500,CLI1,06",
            "032,1", "033,1", "034,1", "200,1", "999,1"));

        // 9750 cents is read as 97.50.
        Assert.Equal(97.50m, Assert.Single(conciliacao.TransacaoDeCartao).ValorLiquido);
    }

    [Fact]
    public void Fiserv_json_mantem_os_acentos_e_data_o_resumo_pelo_pagamento_quando_falta_a_data_da_venda()
    {
        var arquivo = Path.Combine(Path.GetTempPath(), $"FISERV_{Guid.NewGuid():N}.json");
        // File.WriteAllText writes UTF-8, so the accented brand name survives only if the reader
        // decodes the file the same way. transactionDate is empty on purpose.
        File.WriteAllText(arquivo, """
            {"fileHeader":{"processingDate":"20261215060000"},"debitFinanceSummary":[],"installmentFinanceSummary":[],"intraCountSummary":[],"financeAdjustments":[],
             "creditFinanceSummary":[{"paymentInstructionNumber":"OP1","paymentDate":"15122026","bank":"033","agency":"0001","creditFinanceReceipt":[
              {"paymentInstructionNumber":"OP1","paymentDate":"15122026","transactionDate":"","cardSchemeDescription":"Crédito Elo","grossAmount":100.00,
               "grossAmountField":"10000","netAmountField":"9750","discountAmountField":"250","paymentType":{"code":"06"},"recordType":"023"}]}]}
            """);
        var conciliacao = new ConciliacaoCartao(null, null, null);

        // This reader takes the path, not a stream.
        new RetornoFiservPagamentoV760 { ConciliacaoDeCartao = conciliacao }.LeiaArquivoDeRetorno(arquivo);
        File.Delete(arquivo);

        var credito = Assert.Single(conciliacao.TransacaoDeCartao);
        // With no sale date, DataRvRo takes the paymentDate "15122026", which becomes 2026-12-15.
        Assert.Equal(("Crédito Elo", new DateTime(2026, 12, 15)), (credito.Bandeira, credito.DataRvRo));
    }

    [Fact]
    public void Mooz_le_o_pagamento_pelo_numero_de_resumo_de_seis_digitos()
    {
        var conciliacao = new ConciliacaoCartao(null, null, null);
        // The summary record (05) and the detail record (10) share the six-digit summary number
        // "000123".
        var resumo = "05|0000000001|12345678000190|LOJA0001|000123|20261215060000|20261215|01|01|02|01|01|+|00000010000|+|00000000000|+|00000009750|01|01|02|90.113|N";
        var detalhe = "10|LOJA0001|0001|TERM0001|20261214|101500|000123|411111******1111|AUT001|654321|000000000001|01|01"
                      + "|+|00000010000|+|00000010000|+|00000000000|+|00000009750|00000000|90.113|N|N";

        new RetornoMoozPagamentoV40 { ConciliacaoDeCartao = conciliacao }.LeiaArquivoDeRetorno("mooz.txt", Conteudo(resumo, detalhe));

        var pagamento = Assert.Single(conciliacao.TransacaoDeCartao);
        // "654321" on the detail line becomes NumeroCv. The sale amount "00000010000" becomes
        // 100.00.
        Assert.Equal(("000123", "654321", 100.00m), (pagamento.NumeroRvRo, pagamento.NumeroCv, pagamento.ValorVenda));
    }

    /// <summary>The JSON file as the job reads it: the layout is picked from the name and header, then read.</summary>
    private static ConciliacaoDeCartaoArquivoJson LeiaFiservJson(string nomeDoArquivo, string json)
    {
        var servico = new ServicoDeLayoutDeConciliacaoDeCartao();
        // The identifier and the reader share one layout service.
        var conciliacao = new ConciliacaoDeCartaoArquivoJson(servico, new ConciliacaoDeCartaoIdentificaLayoutJson(servico));
        // LeiaRetornoConciliacao chooses the layout from the file name and the content, then reads
        // the JSON.
        conciliacao.LeiaRetornoConciliacao(nomeDoArquivo, Conteudo(json));
        return conciliacao;
    }

    [Fact]
    public void Fiserv_json_de_pagamento_le_o_arquivo_que_traz_os_trailers()
    {
        var cliente = """{"code":"CLI1","name":"LOJA","document":"12345678000190"}""";
        // The name carries "-P-". The $$$ raw string takes {{{cliente}}} as interpolation, so the
        // same client object is inserted as the matrix and branch clients of both trailers,
        // records 8 and 9.
        var conciliacao = LeiaFiservJson("FISERV-0001-P-20261215.json", $$$"""
            {"fileHeader":{"processingDate":"20261215060000","fileLayoutVersion":"7.6.0"},"debitFinanceSummary":[],"installmentFinanceSummary":[],"intraCountSummary":[],"financeAdjustments":[],
             "creditFinanceSummary":[{"paymentInstructionNumber":"OP1","paymentDate":"15122026","creditFinanceReceipt":[
              {"paymentInstructionNumber":"OP1","paymentDate":"15122026","transactionDate":"14122026","netAmountField":"9750","paymentType":{"code":"06"}}]}],
             "financeClientFileTrailers":[{"recordType":"8","matrixClient":{{{cliente}}},"branchClient":{{{cliente}}}}],"financeFileTrailer":{"recordType":"9","matrixClient":{{{cliente}}}}}
            """);

        // The trailers must not add transactions or break the read. The single receipt's net,
        // 9750, becomes 97.50.
        Assert.Equal(97.50m, Assert.Single(conciliacao.TransacaoDeCartao).ValorLiquido);
    }

    [Fact]
    public void Fiserv_le_a_linha_de_largura_fixa_dos_trailers_de_pagamento()
    {
        // The client block is a 15-character code, a 137-character name and a 14-digit document,
        // 166 characters in all.
        var cliente = "CLI1".PadRight(15) + "LOJA".PadRight(137) + "12345678000190";

        // The file trailer is "9" plus one client block, padded with '0' to 565 characters. The
        // matrix trailer is "8", the matrix client, a 15-character code and the branch client,
        // padded to 927. Single requires each string to yield exactly one record.
        var trailerDoArquivo = new FileHelperEngine<FiservTrailerArquivoPagamentoV760>().ReadString(("9" + cliente).PadRight(565, '0')).Single();
        var trailerDaMatriz = new FileHelperEngine<FiservTrailerMatrizPagamentoV760>().ReadString(("8" + cliente + "CLI1".PadRight(15) + cliente).PadRight(927, '0')).Single();

        // The branch name was padded to 137 characters but comes back as "LOJA", so the field is
        // read trimmed.
        Assert.Equal(("CLI1", "CLI1", "LOJA"), (trailerDoArquivo.matrixClient.code, trailerDaMatriz.matrixClient.code, trailerDaMatriz.branchClient.name));
    }

    [Fact]
    public void Fiserv_json_de_venda_traz_o_debito_como_venda_a_debito()
    {
        // The name carries "-S-", and the only receipt sits under debitSalesSummary.
        var conciliacao = LeiaFiservJson("FISERV-0001-S-20261215.json", """
            {"fileHeader":{"processingDate":"20261215060000","fileLayoutVersion":"7.6.0"},"creditSalesSummary":[],"salesInstallmentTransaction":[],
             "debitSalesSummary":[{"salesDate":"14122026","salesSummaryNumber":"000123","transactionStatus":{"code":"01"},"debitSalesReceipt":[
              {"salesDate":"14122026","salesSummaryNumber":"000123","salesReceiptNumber":"CV1","grossAmount":100.00,"netAmount":99.00}]}]}
            """);

        Assert.Equal(TipoDeOperacao.VendaDebito, Assert.Single(conciliacao.TransacaoDeCartao).TipoDeOperacao);
    }
}
