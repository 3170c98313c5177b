/*
 * Integration tests for the repository of imported boleto lines, run against a real database. Each
 * test resets the table: Preparar clears it and inserts the shared seed rows, while the two insert
 * tests only clear it. Each test then calls one repository method. Results are checked either
 * through the repository's return value or by reading the table directly through the test database
 * helper. All direct reads and writes name the addon database, so they look at the same data the
 * repository works on.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ImportacoesBoletos;

/// <summary>
/// Placing the class in this named collection keeps it from running in parallel with other classes
/// in the same collection, which matters because every test wipes and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletosImportacaoLinha
{
    /// <summary>
    /// Table that Preparar and Limpar clear and seed by name; it has to be the table the repository
    /// reads, or the counts asserted below would not match.
    /// </summary>
    private const string Tabela = "IV_IB_BoletosImportacaoLinha";
    private readonly ITodosOsBoletosImportacaoLinha _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Name of the addon database, passed to every direct call on _banco so that seeding and checks
    /// hit the same database the repository uses.
    /// </summary>
    private readonly string _bancoDoAddon;

    /// <summary>
    /// Resolves the repository under test and the database helpers from the fixture's service
    /// provider; GetRequiredService throws if any of them is not registered.
    /// </summary>
    public TestesDeTodosOsBoletosImportacaoLinha(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletosImportacaoLinha>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    /// <summary>
    /// The seed that the tests rely on has three rows: two with import code 101 and one with 102,
    /// and two of the three are in the Validado state.
    /// </summary>
    [Fact]
    public void Deve_obter_todas_as_linhas()
    {
        Preparar();

        var linhas = _repositorio.ObterTodos();

        Assert.Equal(3, linhas.Count);
    }

    [Fact]
    public void Deve_obter_linhas_pelo_codigo_da_importacao()
    {
        Preparar();

        // Filtering by the single code 101 should return only the two rows seeded with that code.
        var linhas = _repositorio.ObterPor(101);

        Assert.Equal(2, linhas.Count);
    }

    [Fact]
    public void Deve_obter_linhas_pelos_codigos_das_importacoes()
    {
        Preparar();

        // The list overload with [102] must return only the one seeded row for that code, and
        // every field checked below must come back as seeded.
        var linhas = _repositorio.ObterPor([102]);

        Assert.Single(linhas);
        var linha = linhas.First();
        Assert.Equal("10003", linha.NossoNumero);
        Assert.Equal(102, linha.CodigoImportacaoBoleto);
        Assert.Equal(1, linha.Situacao);
        Assert.Equal(3, linha.DocOrigem);
        Assert.Equal(SituacaoBoletoImportacaoEnum.Validado, linha.SituacaoImportacaoEnum);
        Assert.Equal("PN-10003", linha.CodigoParceiro);
        Assert.Equal(100, linha.ValorDocumento);
    }

    [Fact]
    public void Deve_obter_todas_as_linhas_quando_lista_de_codigos_estiver_vazia()
    {
        Preparar();

        // An empty code list is treated as no filter: all three seeded rows come back, not zero.
        var linhas = _repositorio.ObterPor([]);

        Assert.Equal(3, linhas.Count);
    }

    [Fact]
    public void Deve_obter_linhas_pelos_codigos_e_situacao()
    {
        Preparar();

        // Code and state filters combine with AND: of the two rows under code 101, only the
        // ChargedBackAvulso one (10002) is returned.
        var linhas = _repositorio.ObterPor([101], SituacaoBoletoImportacaoEnum.ChargedBackAvulso);

        Assert.Single(linhas);
        var linha = linhas.First();
        Assert.Equal("10002", linha.NossoNumero);
        Assert.Equal(101, linha.CodigoImportacaoBoleto);
        Assert.Equal(1, linha.Situacao);
        Assert.Equal(2, linha.DocOrigem);
        Assert.Equal("PN-10002", linha.CodigoParceiro);
        Assert.Equal(100, linha.ValorDocumento);
    }

    [Fact]
    public void Deve_obter_todas_as_linhas_da_situacao_quando_lista_de_codigos_estiver_vazia()
    {
        Preparar();

        // With no codes, only the state filter applies, so both Validado rows are returned even
        // though they belong to different imports (101 and 102).
        var linhas = _repositorio.ObterPor([], SituacaoBoletoImportacaoEnum.Validado);

        Assert.Equal(2, linhas.Count);
    }

    [Fact]
    public void Deve_incluir_linhas()
    {
        // Only clears the table without seeding, so exactly one row should exist after the insert.
        Limpar();
        // Uses defaults such as null dates, false flags and whole-number amounts; the later
        // all-fields test covers the non-default values.
        var linha = DadosDeBoletosImportacaoLinhaParaTeste.ObterBoletosImportacaoLinha(
            101, "10001", 1, 1, 1, "PN-10001", 201, 301, "01", null, null, 401,
            100m, 1m, 2m, 3m, 4m, 5m, 6m, 7m, 8m, 9m, 100m,
            "00190000090123456789012345678901234567890123", "NF-0001", "CTRL-0001", 1, 1,
            "Observacao de teste", 501, false, false, 1, 1, "BRL", false, 1, 1, 1, 1, false,
            "Parceiro Teste", 10m, null, "PROJ-0001", "Fantasia Teste", 601, "SP", null, false,
            SituacaoBoletoImportacaoEnum.Validado, "Log de teste", 1, 701, "12345678000199",
            "BF-0001", "Beneficiario Final Teste", "NFSE-0001", "SP", "3550308", "QR-0001",
            "https://pix.teste/QR-0001", "SELECT 1", "TX-0001", 801, "Informacao de cobranca de teste");

        _repositorio.Incluir([linha]);

        var linhasDoBanco = _banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon);
        Assert.Single(linhasDoBanco);
        // The in-memory line does not carry the key held in the stored row, so that key is copied
        // over before comparing; otherwise the Codigo check in ValidarLinha would fail.
        linha.Codigo = linhasDoBanco.First().Codigo;

        ValidarLinha(linha, linhasDoBanco.First());
    }

    [Fact]
    public void Deve_atualizar_linhas()
    {
        Preparar();
        // Rows are read straight from the table so they carry their stored keys, which the update
        // needs in order to match the existing records.
        var linhas = _banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon)
            .Where(x => x.CodigoImportacaoBoleto == 101)
            .ToList();
        linhas.ForEach(x => x.LogValidacao = "Atualizada");

        _repositorio.Atualizar(linhas);

        var linhasDoBanco = _banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon)
            .Where(x => x.CodigoImportacaoBoleto == 101)
            .ToList();
        // Re-reads the table to prove the change was stored, not just kept on the objects in
        // memory; Assert.All would also pass on an empty list, so this relies on the seed having
        // rows under 101.
        Assert.All(linhasDoBanco, x => Assert.Equal("Atualizada", x.LogValidacao));
    }

    [Fact]
    public void Deve_remover_linhas_informadas()
    {
        Preparar();
        // Passes the entities themselves rather than an import code, covering the overload that
        // removes specific rows.
        var linhas = _banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon)
            .Where(x => x.CodigoImportacaoBoleto == 101)
            .ToList();

        _repositorio.RemoverPor(linhas);

        var linhasDoBanco = _banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon);
        // Only the single 102 row may remain, which shows that rows not passed in were left alone.
        Assert.Single(linhasDoBanco);
        Assert.Equal(102, linhasDoBanco.First().CodigoImportacaoBoleto);
    }

    [Fact]
    public void Deve_remover_linhas_pelo_codigo_da_importacao()
    {
        Preparar();

        // Removing by code 101 deletes both of its rows; the 102 row must survive.
        _repositorio.RemoverPor(101);

        var linhasDoBanco = _banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon);
        Assert.Single(linhasDoBanco);
        Assert.Equal(102, linhasDoBanco.First().CodigoImportacaoBoleto);
    }

    [Fact]
    public void Deve_remover_linhas_pelos_codigos_das_importacoes()
    {
        Preparar();

        // Listing every seeded code removes all three rows, leaving the table empty.
        _repositorio.RemoverPor([101, 102]);

        Assert.Empty(_banco.ObterTodos<BoletosImportacaoLinha>(_bancoDoAddon));
    }

    [Fact]
    public void Deve_incluir_linha_com_todos_os_campos_preenchidos()
    {
        Limpar();
        // Fills every field with a non-default value: set dates, true flags, amounts with cents
        // and the other enum state. This catches columns that are dropped, truncated or mapped
        // wrongly when they round-trip.
        var linha = DadosDeBoletosImportacaoLinhaParaTeste.ObterBoletosImportacaoLinha(
            901, "90001", 9, 2, 4, "PN-90001", 902, 903, "02",
            new DateTime(2026, 10, 1), new DateTime(2026, 9, 1), 904,
            200.11m, 1.11m, 2.22m, 3.33m, 4.44m, 5.55m, 6.66m, 7.77m, 8.88m, 9.99m, 300.22m,
            "00190000090123456789012345678901234567899999", "NF-9999", "CTRL-9999", 2, 3,
            "Observacao completa de teste", 905, true, true, 2, 3, "USD", true, 2, 4, 5, 6, true,
            "Parceiro Completo Teste", 11.11m, new DateTime(2026, 8, 31), "PROJ-9999",
            "Fantasia Completa Teste", 906, "RJ", new DateTime(2026, 9, 2), true,
            SituacaoBoletoImportacaoEnum.ChargedBackAvulso, "Log completo de teste", 2, 907, "98765432000188",
            "BF-9999", "Beneficiario Final Completo", "NFSE-9999", "RJ", "3304557", "QR-9999",
            "https://pix.teste/QR-9999", "SELECT 2", "TX-9999", 908, "Informacao completa de cobranca de teste");

        _repositorio.Incluir([linha]);

        // Looks the row up by its unique import code 901 instead of taking the first row, then
        // copies its stored key, as the first insert test does.
        var linhaDoBanco = _banco.ObterPor<BoletosImportacaoLinha>(x => x.CodigoImportacaoBoleto == 901, _bancoDoAddon);
        linha.Codigo = linhaDoBanco.Codigo;

        ValidarLinha(linha, linhaDoBanco);
    }

    /// <summary>
    /// Compares every mapped property of the expected line with the stored one. SituacaoImportacao
    /// and SituacaoImportacaoEnum are both checked, so the raw value and its enum form must agree
    /// after the round trip.
    /// </summary>
    private void ValidarLinha(BoletosImportacaoLinha esperada, BoletosImportacaoLinha doBanco)
    {
        Assert.Equal(esperada.Codigo, doBanco.Codigo);
        Assert.Equal(esperada.NossoNumero, doBanco.NossoNumero);
        Assert.Equal(esperada.Status, doBanco.Status);
        Assert.Equal(esperada.Situacao, doBanco.Situacao);
        Assert.Equal(esperada.DocOrigem, doBanco.DocOrigem);
        Assert.Equal(esperada.CodigoParceiro, doBanco.CodigoParceiro);
        Assert.Equal(esperada.ContratoBancario, doBanco.ContratoBancario);
        Assert.Equal(esperada.CodigoEmpresa, doBanco.CodigoEmpresa);
        Assert.Equal(esperada.CodigoMeioPagamento, doBanco.CodigoMeioPagamento);
        // Exact DateTime equality: a column that loses precision would fail this, while the
        // midnight dates used in the tests keep it stable.
        Assert.Equal(esperada.VencimentoBoleto, doBanco.VencimentoBoleto);
        Assert.Equal(esperada.DataDocumentoOrigem, doBanco.DataDocumentoOrigem);
        Assert.Equal(esperada.CodigoParcela, doBanco.CodigoParcela);
        Assert.Equal(esperada.ValorParcela, doBanco.ValorParcela);
        Assert.Equal(esperada.ValorCorrecao, doBanco.ValorCorrecao);
        Assert.Equal(esperada.JurosContratual, doBanco.JurosContratual);
        Assert.Equal(esperada.JurosMoraContrato, doBanco.JurosMoraContrato);
        Assert.Equal(esperada.MultaContratual, doBanco.MultaContratual);
        Assert.Equal(esperada.ValorAbatimento, doBanco.ValorAbatimento);
        Assert.Equal(esperada.ValorDesconto, doBanco.ValorDesconto);
        Assert.Equal(esperada.MultaAtraso, doBanco.MultaAtraso);
        Assert.Equal(esperada.JurosMoraAtraso, doBanco.JurosMoraAtraso);
        Assert.Equal(esperada.OutrasTaxas, doBanco.OutrasTaxas);
        Assert.Equal(esperada.ValorDocumento, doBanco.ValorDocumento);
        Assert.Equal(esperada.LinhaDigitavel, doBanco.LinhaDigitavel);
        Assert.Equal(esperada.SerialNF, doBanco.SerialNF);
        Assert.Equal(esperada.NumControle, doBanco.NumControle);
        Assert.Equal(esperada.TipoDocumento, doBanco.TipoDocumento);
        Assert.Equal(esperada.ModalidadeCobranca, doBanco.ModalidadeCobranca);
        Assert.Equal(esperada.Observacoes, doBanco.Observacoes);
        Assert.Equal(esperada.CodigoContaReceber, doBanco.CodigoContaReceber);
        Assert.Equal(esperada.SituacaoManual, doBanco.SituacaoManual);
        Assert.Equal(esperada.ParcelasAgrupadas, doBanco.ParcelasAgrupadas);
        Assert.Equal(esperada.NumImpressao, doBanco.NumImpressao);
        Assert.Equal(esperada.NumEmailsEnviados, doBanco.NumEmailsEnviados);
        Assert.Equal(esperada.MoedaBoleto, doBanco.MoedaBoleto);
        Assert.Equal(esperada.MoedaEstrangeira, doBanco.MoedaEstrangeira);
        Assert.Equal(esperada.BoletoGeradoPor, doBanco.BoletoGeradoPor);
        Assert.Equal(esperada.NumBoletosEnviados, doBanco.NumBoletosEnviados);
        Assert.Equal(esperada.DanfesEnviados, doBanco.DanfesEnviados);
        Assert.Equal(esperada.NumXmlEnviados, doBanco.NumXmlEnviados);
        Assert.Equal(esperada.BoletoSalvoServicoMeldeVel, doBanco.BoletoSalvoServicoMeldeVel);
        Assert.Equal(esperada.NomeParceiro, doBanco.NomeParceiro);
        Assert.Equal(esperada.ImpostoRetinoPagamento, doBanco.ImpostoRetinoPagamento);
        Assert.Equal(esperada.DataGeracaoBoleto, doBanco.DataGeracaoBoleto);
        Assert.Equal(esperada.Projeto, doBanco.Projeto);
        Assert.Equal(esperada.NomeFantasiaParceiro, doBanco.NomeFantasiaParceiro);
        Assert.Equal(esperada.CodigoAdiantamento, doBanco.CodigoAdiantamento);
        Assert.Equal(esperada.Uf, doBanco.Uf);
        Assert.Equal(esperada.DataDeEnvio, doBanco.DataDeEnvio);
        Assert.Equal(esperada.LinhaDigitavelRecalculada, doBanco.LinhaDigitavelRecalculada);
        Assert.Equal(esperada.SituacaoImportacao, doBanco.SituacaoImportacao);
        Assert.Equal(esperada.SituacaoImportacaoEnum, doBanco.SituacaoImportacaoEnum);
        Assert.Equal(esperada.LogValidacao, doBanco.LogValidacao);
        Assert.Equal(esperada.CodigoImportacaoBoleto, doBanco.CodigoImportacaoBoleto);
        Assert.Equal(esperada.TipoCobranca, doBanco.TipoCobranca);
        Assert.Equal(esperada.EmpresaIdDocumento, doBanco.EmpresaIdDocumento);
        Assert.Equal(esperada.InscricaoParceiro, doBanco.InscricaoParceiro);
        Assert.Equal(esperada.BeneficiarioFinalCodigo, doBanco.BeneficiarioFinalCodigo);
        Assert.Equal(esperada.BeneficiarioFinalNome, doBanco.BeneficiarioFinalNome);
        Assert.Equal(esperada.NumeroNfse, doBanco.NumeroNfse);
        Assert.Equal(esperada.UfCobranca, doBanco.UfCobranca);
        Assert.Equal(esperada.CodigoMunicipioCobranca, doBanco.CodigoMunicipioCobranca);
        Assert.Equal(esperada.QrCodePix, doBanco.QrCodePix);
        Assert.Equal(esperada.LinkUrlPix, doBanco.LinkUrlPix);
        Assert.Equal(esperada.QueryNfse, doBanco.QueryNfse);
        Assert.Equal(esperada.TxIdPix, doBanco.TxIdPix);
        Assert.Equal(esperada.CondicaoDePagamentoCodigo, doBanco.CondicaoDePagamentoCodigo);
        Assert.Equal(esperada.InformacaoCobranca, doBanco.InformacaoCobranca);
    }

    /// <summary>
    /// Seeding always starts from an empty table, so the counts each test asserts (3, 2, 1) do not
    /// depend on what earlier tests left behind.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeBoletosImportacaoLinhaParaTeste.ObterLinhasParaTeste(), _bancoDoAddon);
    }

    /// <summary>
    /// Clears only this table in the addon database; the insert tests call it directly because they
    /// need an empty table with no seed rows.
    /// </summary>
    private void Limpar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
