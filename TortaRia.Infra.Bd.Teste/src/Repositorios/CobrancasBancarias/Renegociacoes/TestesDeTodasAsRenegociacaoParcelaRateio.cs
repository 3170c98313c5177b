/*
 * Integration tests for the renegotiation installment apportionment repository, run against the
 * add-on test database. Results are checked by reading the table back through a separate test
 * database helper. Each test first empties the table, and most then load a fixed seed, so no test
 * depends on rows left by another. The repository, the helper and the add-on database name all
 * come from the shared fixture's service provider, and every helper call passes that database
 * name.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

/// <summary>
/// Tests in one xUnit collection run one after another, which matters here because they all clear
/// and refill tables in the same database.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRenegociacaoParcelaRateio
{
    private const string Tabela = "IV_IB_RenegociacaoParcelaRateio";

    private readonly ITodasAsRenegociacaoParcelaRateio _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsRenegociacaoParcelaRateio(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRenegociacaoParcelaRateio>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_rateios_pelas_propostas()
    {
        Preparar();

        var resultado = _repositorio.ObterPor([1, 2]);

        // The seed is expected to hold exactly one row for proposal 1 and one for proposal 2, so
        // asking for both gives 2; Single below throws if proposal 1 has more than one row.
        Assert.Equal(2, resultado.Count);

        var rateio = resultado.Single(x => x.PropostaId == 1);

        Assert.True(rateio.Codigo > 0);
        Assert.Equal(10, rateio.DocumentoId);
        Assert.Equal(13, rateio.TipoDocumento);
        Assert.Equal(1, rateio.ParcelaId);
        Assert.Equal(100m, rateio.ValorParcela);
        Assert.Equal(1m, rateio.ValorTaxaParcela);
        Assert.Equal(2m, rateio.ValorMultaParcela);
        Assert.Equal(3m, rateio.ValorJurosParcela);
        Assert.Equal(4m, rateio.ValorDescontoParcela);
        Assert.Equal(new DateTime(2026, 1, 1), rateio.DataDocumento);
        Assert.Equal(5m, rateio.ValorImpostoRetido);
    }

    [Fact]
    public void Deve_adicionar_rateios()
    {
        // No seed is loaded here, so the table starts empty and the filter on proposal 9 can only
        // find the row this test adds.
        Limpar();
        var rateio = new RenegociacaoParcelaRateio
        {
            DocumentoId = 90,
            TipoDocumento = 13,
            ParcelaId = 1,
            ValorParcela = 90m,
            ValorTaxaParcela = 1m,
            ValorMultaParcela = 2m,
            ValorJurosParcela = 3m,
            ValorDescontoParcela = 4m,
            PropostaId = 9,
            DataDocumento = new DateTime(2026, 1, 1),
            ValorImpostoRetido = 5m
        };

        _repositorio.Adicionar([ rateio ]);

        var adicionado = _banco
            .ObterTodos<RenegociacaoParcelaRateio>(_bancoDoAddon)
            .Where(x => x.PropostaId == 9);

        Assert.Single(adicionado);
        Assert.Equal(90m, adicionado.First().ValorParcela);
    }

    [Fact]
    public void Deve_atualizar_rateios()
    {
        Preparar();
        // The row is read back through the helper so it carries its stored Codigo, and the check
        // below looks the row up again by that Codigo.
        var rateio = _banco.ObterPor<RenegociacaoParcelaRateio>(x => x.PropostaId == 1, _bancoDoAddon);
        rateio.ValorParcela = 999m;

        _repositorio.Atualizar([ rateio ]);

        var atualizado = _banco.ObterPor<RenegociacaoParcelaRateio>(x => x.Codigo == rateio.Codigo, _bancoDoAddon);
        Assert.Equal(999m, atualizado.ValorParcela);
    }

    [Fact]
    public void Deve_remover_os_rateios_informados()
    {
        Preparar();
        var rateio = _banco.ObterPor<RenegociacaoParcelaRateio>(x => x.PropostaId == 1, _bancoDoAddon);

        // Removal by entity list; the proposal 2 row must survive, so the delete has to match only
        // the given row.
        _repositorio.RemoverPor([ rateio ]);

        var removidos = _banco
            .ObterTodos<RenegociacaoParcelaRateio>(_bancoDoAddon)
            .Where(x => x.PropostaId == 1);
        var mantidos = _banco
            .ObterTodos<RenegociacaoParcelaRateio>(_bancoDoAddon)
            .Where(x => x.PropostaId == 2);

        Assert.Empty(removidos);
        Assert.Single(mantidos);
    }

    [Fact]
    public void Deve_remover_rateios_pelas_propostas()
    {
        Preparar();

        // Removal keyed by proposal id should reach the same end state as the entity overload:
        // proposal 1's rows are gone and proposal 2's single row stays.
        _repositorio.RemoverPor([ 1 ]);

        var removidos = _banco
            .ObterTodos<RenegociacaoParcelaRateio>(_bancoDoAddon)
            .Where(x => x.PropostaId == 1);
        var mantidos = _banco
            .ObterTodos<RenegociacaoParcelaRateio>(_bancoDoAddon)
            .Where(x => x.PropostaId == 2);

        Assert.Empty(removidos);
        Assert.Single(mantidos);
    }

    /// <summary>
    /// Clearing before inserting means the seed is never duplicated and rows left by the add test
    /// are gone.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRenegociacaoParcelaRateioParaTeste.ObterRateiosParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
