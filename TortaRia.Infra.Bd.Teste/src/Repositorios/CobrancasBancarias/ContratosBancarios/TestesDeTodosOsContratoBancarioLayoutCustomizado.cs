/*
 * Integration tests for the custom HTML layout repository, which is built by hand on the logged
 * company's database in the same way as the plain layout tests. Reading tests reseed the custom
 * layout table from the shared seed rows, then check lookups by id, by name and the full listing.
 * The update test checks only the exception type, so it prepares no data.
 */
using System;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioLayoutCustomizado
{
    private const string Tabela = "IV_IB_ContractBankLayoutCustom";
    private readonly ITodosOsContratoBancarioLayoutCustomizado _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodosOsContratoBancarioLayoutCustomizado(TesteFixture fixture)
    {
        var empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        var mapeamento = fixture.Provider.GetRequiredService<MapeamentoCache>();
        _repositorio = new TodosOsContratoBancarioLayoutCustomizado(fixture.Provider.GetRequiredService<IControleDeTransacao>(), new BancoDeDadosAddon { BancoDeDados = empresaLogada.CompanyDb }, mapeamento);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_layout_customizado_pelo_codigo()
    {
        Preparar();

        var layout = _repositorio.ObterPor(1);

        Assert.Equal(1, layout.Id);
        Assert.Equal("Layout HTML A", layout.NameDoLayout);
        // HtmlFrente and HtmlVerso are converted with ToArray before they are compared against the
        // values of the seed row with Id 1.
        Assert.Equal([1, 2], layout.HtmlFrente.ToArray());
        Assert.Equal([3, 4], layout.HtmlVerso.ToArray());
    }

    [Fact]
    public void Deve_obter_layout_customizado_pelo_nome()
    {
        Preparar();

        var layout = _repositorio.ObterPor("Layout HTML B");

        // The seed row named Layout HTML B has Id 2.
        Assert.Equal(2, layout.Id);
    }

    [Fact]
    public void Deve_obter_todos_os_layouts_customizados()
    {
        Preparar();

        var layouts = _repositorio.ObterTodos();

        // The seed data holds exactly two custom layouts, so this count also shows that no rows
        // remain from earlier tests.
        Assert.Equal(2, layouts.Count);
    }

    [Fact]
    public void Deve_informar_que_atualizacao_de_layout_customizado_nao_foi_implementada()
    {
        Assert.Throws<NotImplementedException>(() => _repositorio.Atualizar());
    }

    /// <summary>
    /// Clearing before inserting keeps the seed inserts from clashing with rows left by another
    /// test.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        foreach (var linha in DadosDeContratoBancarioParaTeste.ObterLayoutsCustomizados())
            _banco.Inserir(Tabela, linha);
    }

    private void Limpar() => _banco.LimparTabela(Tabela);
}
