/*
 * Checks that the layout repository reads rows from the "@ASPBZ_CNAB_LAYOUT" table by a list of
 * wallet codes. Each test calls Preparar to clear and reseed the table from
 * DadosDeCarteiraLayoutB1BankParaTeste, then queries either a code that has one layout or a code
 * that has none.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsCarteiraLayoutB1Bank
{
    private const string Tabela = "@ASPBZ_CNAB_LAYOUT";
    /// <summary>
    /// The seed must hold exactly one layout for CARTEIRA-2 and none for "INEXISTENTE".
    /// </summary>
    private const string CarteiraComLayout = "CARTEIRA-2";
    private const string CarteiraInexistente = "INEXISTENTE";
    private readonly ITodosOsCarteiraLayoutB1Bank _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodosOsCarteiraLayoutB1Bank(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsCarteiraLayoutB1Bank>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_layouts_pelos_codigos_das_carteiras()
    {
        Preparar();

        var layouts = _repositorio.ObterPor([CarteiraComLayout]);

        Assert.Single(layouts);
        ValidarCarteiraLayoutB1Bank(layouts.First());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_carteira_nao_existir()
    {
        Preparar();

        var layouts = _repositorio.ObterPor([CarteiraInexistente]);

        Assert.Empty(layouts);
    }

    /// <summary>
    /// Bank "341", wallet "109" and layout "400" repeat the second wallet's seed values in the
    /// wallet test.
    /// </summary>
    private void ValidarCarteiraLayoutB1Bank(CarteiraLayoutB1Bank layout)
    {
        Assert.Equal(CarteiraComLayout, layout.CarteiraCodigo);
        Assert.Equal("341", layout.Banco);
        Assert.Equal("Banco Dois", layout.NomeDoBanco);
        Assert.Equal("109", layout.Carteira);
        Assert.Equal("400", layout.Layout);
    }

    private void Preparar()
    {
        _banco.LimparTabela(Tabela);
        _banco.Inserir(Tabela, DadosDeCarteiraLayoutB1BankParaTeste.ObterLayoutsParaTeste());
    }
}
