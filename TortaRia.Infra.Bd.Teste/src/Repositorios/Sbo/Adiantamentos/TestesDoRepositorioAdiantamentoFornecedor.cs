/*
 * Integration tests for the supplier down-payment repository's query of open balances, run against
 * a migrated test database. Each test clears the header and line tables, inserts one or more
 * documents with their lines through the shared data helpers, and calls ObterAbertoPor with a list
 * of partner codes. It then checks which rows come back and what balance they carry. The cases
 * change one input at a time from a base document ("C", "N" and a nonzero last amount) to show
 * which values exclude a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Adiantamentos;

/// <summary>
/// Sharing this xUnit collection keeps these tests from running in parallel with the other tests in
/// the collection, which matters because they all clear and refill the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioAdiantamentoFornecedor
{
    private readonly ITodosOsAdiantamentoFornecedor _todosOsAdiantamentoFornecedor;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// In every test, ODPO receives the document rows and DPO15 receives the line rows.
    /// </summary>
    private const string TabelaAdiantamentoFornecedor = "ODPO";
    private const string TabelaAdiantamentoFornecedorLinha = "DPO15";

    /// <summary>
    /// xUnit creates a new instance for each test, so the migrations run before every test and must
    /// cope with a database that is already migrated.
    /// </summary>
    public TestesDoRepositorioAdiantamentoFornecedor(TesteFixture fixture)
    {
        //Primeiro, executa as migrações que vão criar as tabelas e campos no banco de dados
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsAdiantamentoFornecedor = fixture.Provider.GetRequiredService<ITodosOsAdiantamentoFornecedor>()
                                         ?? throw new Exception($"Serviço {nameof(ITodosOsAdiantamentoFornecedor)} não encontrado");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Empties the line table before the header table; each test calls this first so that rows left
    /// by earlier tests cannot reach the query.
    /// </summary>
    private void LimparTabelas()
    {
        _banco.LimparTabela(TabelaAdiantamentoFornecedorLinha);
        _banco.LimparTabela(TabelaAdiantamentoFornecedor);
    }

    [Fact]
    public void Deve_ser_possivel_obter_adiantamento_de_fornecedor_com_saldo_em_aberto()
    {
        LimparTabelas();
        // Base case: the document arguments are number 1, partner F000001, "C", "N" and 1000, and
        // the line has 400 settled out of 1000.
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(1, "F000001", "C", "N", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(1, 0, 1000, 1000, 400));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000001"
            });

        Assert.Single(adiantamentos);
        Assert.Equal("F000001", adiantamentos[0].ParceiroCodigo);
        // Saldo is the line amount minus the settled amount: 1000 - 400 = 600.
        Assert.Equal(600m, adiantamentos[0].Saldo);
    }

    [Fact]
    public void Nao_deve_obter_adiantamento_de_fornecedor_quando_documento_nao_esta_fechado()
    {
        LimparTabelas();
        // Only the third document argument differs from the base case ("O" instead of "C"), and
        // that alone removes the row.
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(2, "F000002", "O", "N", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(2, 0, 1000, 1000, 0));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000002"
            });

        Assert.Empty(adiantamentos);
    }

    [Fact]
    public void Nao_deve_obter_adiantamento_de_fornecedor_cancelado()
    {
        LimparTabelas();
        // Here the fourth argument is "Y" instead of "N", and the document is excluded even though
        // its line still has 1000 open.
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(3, "F000003", "C", "Y", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(3, 0, 1000, 1000, 0));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000003"
            });

        Assert.Empty(adiantamentos);
    }

    [Fact]
    public void Nao_deve_obter_adiantamento_de_fornecedor_sem_valor_pago()
    {
        LimparTabelas();
        // The document's last argument is 0 instead of 1000 while the line still has 1000 open,
        // and the row must still be left out.
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(4, "F000004", "C", "N", 0));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(4, 0, 1000, 1000, 0));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000004"
            });

        Assert.Empty(adiantamentos);
    }

    [Fact]
    public void Nao_deve_obter_adiantamento_de_fornecedor_totalmente_baixado()
    {
        LimparTabelas();
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(5, "F000005", "C", "N", 1000));
        // The settled amount equals the line amount, so 1000 - 1000 = 0 leaves no balance and no
        // row is expected.
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(5, 0, 1000, 1000, 1000));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000005"
            });

        Assert.Empty(adiantamentos);
    }

    [Fact]
    public void Nao_deve_obter_adiantamento_de_fornecedor_fora_da_lista_de_parceiros_filtrada()
    {
        LimparTabelas();
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(6, "F000006", "C", "N", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(6, 0, 1000, 1000, 400));

        // "F000006" existe no banco, mas NÃO está em `code` — validando o filtro
        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F999999"
            });

        Assert.Empty(adiantamentos);
    }

    [Fact]
    public void Nao_deve_obter_adiantamento_de_fornecedor_quando_lista_de_parceiros_esta_vazia()
    {
        LimparTabelas();
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(7, "F000007", "C", "N", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(7, 0, 1000, 1000, 400));

        // An empty partner list returns no rows rather than the rows of every partner, even though
        // a matching document exists.
        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(new List<string>());

        Assert.Empty(adiantamentos);
    }

    [Fact]
    public void Deve_retornar_apenas_a_linha_com_saldo_quando_documento_de_fornecedor_tem_multiplas_linhas()
    {
        LimparTabelas();
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(8, "F000008", "C", "N", 1000));

        // Linha 0: 1000 de valor, 400 baixado, o documento total é 1000 -> sobram 600
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(8, 0, 1000, 1000, 400));

        // Linha 1: linha totalmente baixada -> não deve aparecer
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(8, 1, 500, 500, 500));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000008"
            });

        Assert.Single(adiantamentos);
        Assert.Equal(600m, adiantamentos[0].Saldo);
    }

    [Fact]
    public void Deve_obter_adiantamentos_de_multiplos_parceiros_sem_contaminacao_cruzada()
    {
        // Garante que o filtro por parceiro não traz dados de outro parceiro
        LimparTabelas();
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(9, "F000009", "C", "N", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(9, 0, 1000, 1000, 400));

        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(10, "F000010", "C", "N", 1000));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(10, 0, 2000, 2000, 500));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000009",
                "F000010"
            });

        // Two documents for two listed partners must give exactly two rows; the F000010 line gives
        // 2000 - 500 = 1500.
        Assert.Equal(2, adiantamentos.Count);

        // Single throws if the partner appears twice or not at all, so each lookup also checks
        // that rows are not duplicated or swapped.
        var adiantamentoF009 = adiantamentos.Single(x => x.ParceiroCodigo == "F000009");
        Assert.Equal(600m, adiantamentoF009.Saldo);

        var adiantamentoF010 = adiantamentos.Single(x => x.ParceiroCodigo == "F000010");
        Assert.Equal(1500m, adiantamentoF010.Saldo);
    }

    [Fact]
    public void Deve_mapear_todos_os_campos_do_documento_e_da_linha_do_adiantamento_de_fornecedor()
    {
        LimparTabelas();
        _banco.Inserir(TabelaAdiantamentoFornecedor,
            DadosDeAdiantamentoFornecedorParaTeste.ObterDocumentoParaTeste(11, "F000011", "C", "N", 1500));
        _banco.Inserir(TabelaAdiantamentoFornecedorLinha,
            DadosDeAdiantamentoFornecedorParaTeste.ObterLinhaParaTeste(11, 0, 1500, 1500, 400));

        var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(
            code: new List<string>
            {
                "F000011"
            });

        Assert.Single(adiantamentos);
        var adiantamento = adiantamentos[0];

        // The document type is expected to be 204, and the number 11 passed to the helper is
        // expected in both DocumentoId and Numero.
        Assert.Equal(int.Parse("204"), adiantamento.TipoDocumento);
        Assert.Equal(11, adiantamento.DocumentoId);
        Assert.Equal(11, adiantamento.Numero);
        Assert.Equal("F000011", adiantamento.ParceiroCodigo);
        // The expected dates are computed here from DateTime.Today, so they match only when the
        // helper's dates are built on the same day as this assertion.
        Assert.Equal(DateTime.Today, adiantamento.DataDocumento);
        Assert.Equal(DateTime.Today.AddDays(30), adiantamento.DataVencimento);
        Assert.Equal(1500m, adiantamento.ValorTotal);
        // ValorTotal and ValorPago both expect 1500, and ValorBaixado expects the 400 passed as
        // the line's last argument, which leaves 1500 - 400 = 1100.
        Assert.Equal(1500m, adiantamento.ValorPago);
        Assert.Equal(400m, adiantamento.ValorBaixado);
        Assert.Equal(1100m, adiantamento.Saldo);
    }
}
