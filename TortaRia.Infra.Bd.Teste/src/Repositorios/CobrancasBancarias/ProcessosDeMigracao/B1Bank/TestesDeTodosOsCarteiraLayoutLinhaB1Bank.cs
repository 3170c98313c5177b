/*
 * Checks that the layout-line repository reads rows from the "@ASPBZ_CNAB_LAYOUT1" table by a list
 * of layout codes. Each test calls Preparar to clear and reseed the table from
 * DadosDeCarteiraLayoutLinhaB1BankParaTeste, so the single-match and no-match cases always start
 * from the same rows.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsCarteiraLayoutLinhaB1Bank
{
    private const string Tabela = "@ASPBZ_CNAB_LAYOUT1";
    /// <summary>
    /// The lines are keyed by the same code as the first wallet. The seed must hold exactly one
    /// line for it and none for "INEXISTENTE".
    /// </summary>
    private const string LayoutComLinha = "CARTEIRA-1";
    private const string LayoutInexistente = "INEXISTENTE";
    private readonly ITodosOsCarteiraLayoutLinhaB1Bank _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodosOsCarteiraLayoutLinhaB1Bank(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsCarteiraLayoutLinhaB1Bank>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_linhas_pelos_codigos_dos_layouts()
    {
        Preparar();

        var linhas = _repositorio.ObterPor([LayoutComLinha]);

        Assert.Single(linhas);
        ValidarCarteiraLayoutLinhaB1Bank(linhas.First());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_layout_nao_existir()
    {
        Preparar();

        var linhas = _repositorio.ObterPor([LayoutInexistente]);

        Assert.Empty(linhas);
    }

    /// <summary>
    /// PosicaoIni and Tamanho are compared as strings ("38", "20"), so the repository must return
    /// them as text, not as numbers.
    /// </summary>
    private void ValidarCarteiraLayoutLinhaB1Bank(CarteiraLayoutLinhaB1Bank linha)
    {
        Assert.Equal(LayoutComLinha, linha.LayoutCodigo);
        Assert.Equal("1", linha.Linha);
        Assert.Equal("Y", linha.Ativo);
        Assert.Equal("NossoNumero", linha.Campo);
        Assert.Equal("38", linha.PosicaoIni);
        Assert.Equal("20", linha.Tamanho);
        Assert.Equal("Detalhe", linha.Sessao);
    }

    private void Preparar()
    {
        _banco.LimparTabela(Tabela);
        _banco.Inserir(Tabela, DadosDeCarteiraLayoutLinhaB1BankParaTeste.ObterLinhasDosLayoutsParaTeste());
    }
}
