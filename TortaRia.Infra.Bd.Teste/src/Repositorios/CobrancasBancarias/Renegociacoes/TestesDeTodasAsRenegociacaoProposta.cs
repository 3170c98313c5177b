/*
 * Integration tests for the renegotiation proposal repository, run against the add-on test
 * database and verified by reading the table back through a separate test helper. Before acting,
 * each test either clears the table or clears it and loads a fixed seed, so every test starts from
 * a known state. The asserted counts assume the seed holds three proposals: two for renegotiation
 * 1, one of them parcel 1, and one for renegotiation 2. The services and the database name come
 * from the shared fixture's provider.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

/// <summary>
/// Shares its collection with the other repository tests, so they run one after another instead of
/// resetting the same database at the same time.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRenegociacaoProposta
{
    private const string Tabela = "IV_IB_RenegociacaoProposta";

    private readonly ITodasAsRenegociacaoProposta _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsRenegociacaoProposta(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRenegociacaoProposta>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_propostas_pela_renegociacao()
    {
        Preparar();

        var resultado = _repositorio.ObterPor(1);

        // Renegotiation 1 has two seeded proposals; Assert.Single then narrows them to the one for
        // parcel 1 and fails unless exactly one matches.
        Assert.Equal(2, resultado.Count);

        var proposta = Assert.Single(resultado.Where(x => x.ParcelaId == 1));

        Assert.True(proposta.Codigo > 0);
        Assert.Equal(1, proposta.RenegociacaoId);
        Assert.Equal("1/2", proposta.ParcelaDesc);
        Assert.Equal(150m, proposta.ValorParcela);
        Assert.Equal(new DateTime(2026, 7, 10), proposta.DataVencimento);
        Assert.Equal("BOL", proposta.CodigoFormaDePgto);
        Assert.Equal(1, proposta.GerarBoleto);
        Assert.Equal("NN0001", proposta.NossoNumero);
        Assert.Equal("NC0001", proposta.NumeroDeControle);
        Assert.Equal(501, proposta.LancamentoEncargosId);
    }

    [Fact]
    public void Deve_obter_propostas_por_varias_renegociacoes()
    {
        Preparar();

        var resultado = _repositorio.ObterPor([1, 2]);

        // The two proposals from renegotiation 1 plus the one from renegotiation 2 give 3.
        Assert.Equal(3, resultado.Count);
    }

    [Fact]
    public void Deve_adicionar_lista_de_propostas()
    {
        Limpar();
        var proposta = new RenegociacaoProposta
        {
            RenegociacaoId = 9,
            ParcelaId = 1,
            ParcelaDesc = "1/1",
            ValorParcela = 90m,
            DataVencimento = new DateTime(2026, 8, 14),
            CodigoFormaDePgto = "PIX"
        };

        // No return value is checked for the list overload, unlike Adiconar below.
        _repositorio.Adicionar([ proposta ]);

        var adicionada = _banco
            .ObterTodos<RenegociacaoProposta>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 9);

        Assert.Single(adicionada);
        Assert.Equal(90m, adicionada.First().ValorParcela);
    }

    [Fact]
    public void Deve_adicionar_proposta_e_retornar_codigo()
    {
        Limpar();
        var proposta = new RenegociacaoProposta
        {
            RenegociacaoId = 9,
            ParcelaId = 1,
            ParcelaDesc = "1/1",
            ValorParcela = 90m,
            DataVencimento = new DateTime(2026, 8, 14),
            CodigoFormaDePgto = "PIX"
        };

        // This is the single-item insert; its return value must be positive and equal the Codigo
        // found on the stored row.
        var codigo = _repositorio.Adiconar(proposta);

        Assert.True(codigo > 0);

        var adicionada = _banco
            .ObterTodos<RenegociacaoProposta>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 9);

        Assert.Single(adicionada);
        Assert.Equal(codigo, adicionada.First().Codigo);
    }

    [Fact]
    public void Deve_atualizar_propostas()
    {
        Preparar();
        // Filtering on both renegotiation and parcel picks one of the two rows seeded for
        // renegotiation 1.
        var proposta = _banco.ObterPor<RenegociacaoProposta>(x =>
            x.RenegociacaoId == 1 &&
            x.ParcelaId == 1, _bancoDoAddon);
        proposta.ValorParcela = 999m;

        _repositorio.Atualizar([ proposta ]);

        var atualizada = _banco.ObterPor<RenegociacaoProposta>(x => x.Codigo == proposta.Codigo, _bancoDoAddon);
        Assert.Equal(999m, atualizada.ValorParcela);
    }

    [Fact]
    public void Deve_remover_propostas_pela_renegociacao()
    {
        Preparar();

        // Removal by renegotiation id: both proposals of renegotiation 1 go, and the one for
        // renegotiation 2 stays.
        _repositorio.RemoverPor(1);

        var removidas = _banco
            .ObterTodos<RenegociacaoProposta>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 1);
        var mantidas = _banco
            .ObterTodos<RenegociacaoProposta>(_bancoDoAddon)
            .Where(x => x.RenegociacaoId == 2);

        Assert.Empty(removidas);
        Assert.Single(mantidas);
    }

    [Fact]
    public void Deve_remover_as_propostas_informadas()
    {
        Preparar();
        var proposta = _banco.ObterPor<RenegociacaoProposta>(x =>
            x.RenegociacaoId == 1 &&
            x.ParcelaId == 1, _bancoDoAddon);

        // Removing one of the three seeded rows must leave 2, so its sibling under renegotiation 1
        // and the renegotiation 2 row both survive.
        _repositorio.RemoverPor([ proposta ]);

        var propostas = _banco.ObterTodos<RenegociacaoProposta>(_bancoDoAddon);

        Assert.DoesNotContain(propostas, x => x.Codigo == proposta.Codigo);
        Assert.Equal(2, propostas.Count);
    }

    /// <summary>
    /// Clearing before inserting keeps the seed at exactly three rows, which the counts in these
    /// tests rely on.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRenegociacaoPropostaParaTeste.ObterPropostasParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
