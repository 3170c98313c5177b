/*
 * Checks the parameter-object repository against a real test database, covering reads by one or
 * several parameter ids, bulk inclusion and bulk removal. Each test resets the
 * IV_IB_ParameterObjectCode table, either by clearing it and loading the shared seed (Preparar) or
 * by only clearing it (Limpar). Read tests also expect the repository to fill in each object's
 * display name from its code. Write tests verify the result by reading the table directly through
 * the test database helper.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ParametrosCobranca;

/// <summary>
/// The shared xUnit collection keeps these table-resetting tests from running in parallel with the
/// other repository tests.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsParametroCobrancaObjeto
{
    private const string Tabela = "IV_IB_ParameterObjectCode";
    private const int ParametroIdDoPrimeiroGrupo = 101;
    private const int ParametroIdDoSegundoGrupo = 102;
    private const int ObjetoCodigoNotaFiscalDeSaida = 13;
    private const int ObjetoCodigoNotaFiscalDeSaidaDevolucao = 14;
    private const int ObjetoCodigoNotaFiscalDeEntrada = 18;
    private const string NomeDoObjetoNotaFiscalDeSaida = "Nota Fiscal de Saída";
    private const string NomeDoObjetoNotaFiscalDeSaidaDevolucao = "Nota Fiscal de Saída ( Devolução )";
    private const string NomeDoObjetoNotaFiscalDeEntrada = "Nota Fiscal de Entrada";

    private readonly ITodosOsParametroCobrancaObjeto _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Only the database identifier string from IBancoDeDadosAddon is kept, because the test helper
    /// takes it on every call.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsParametroCobrancaObjeto(TesteFixture fixture)
    {
        // The repository comes straight from the provider, because nothing about its configuration
        // varies between these tests.
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsParametroCobrancaObjeto>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_objetos_pelo_parametro_e_preencher_nomes()
    {
        Preparar();

        var resultado = _repositorio.ObterPor(ParametroIdDoPrimeiroGrupo);

        // The seed holds two objects under parameter 101, both sale invoices. The names checked
        // below are not part of the inserted rows, so the repository must derive them from each
        // code.
        Assert.Equal(2, resultado.Count);

        var notaFiscalDeSaida = resultado.Single(x => x.ObjetoCodigo == ObjetoCodigoNotaFiscalDeSaida);
        var notaFiscalDeSaidaDevolucao = resultado.Single(x => x.ObjetoCodigo == ObjetoCodigoNotaFiscalDeSaidaDevolucao);

        ValidarParametroObjeto(ParametroObjetoEsperado(ParametroIdDoPrimeiroGrupo, ObjetoCodigoNotaFiscalDeSaida, NomeDoObjetoNotaFiscalDeSaida), notaFiscalDeSaida);
        ValidarParametroObjeto(ParametroObjetoEsperado(ParametroIdDoPrimeiroGrupo, ObjetoCodigoNotaFiscalDeSaidaDevolucao, NomeDoObjetoNotaFiscalDeSaidaDevolucao), notaFiscalDeSaidaDevolucao);
    }

    [Fact]
    public void Deve_obter_objetos_pelos_parametros_e_preencher_nomes()
    {
        Preparar();

        var resultado = _repositorio.ObterPor([ParametroIdDoPrimeiroGrupo, ParametroIdDoSegundoGrupo]);

        // The seed rows give three objects in total for 101 and 102, two from the first group and
        // one from the second. Single then fails if the second group has anything other than
        // exactly one row.
        Assert.Equal(3, resultado.Count);

        var notaFiscalDeEntrada = resultado.Single(x => x.ParametroId == ParametroIdDoSegundoGrupo);

        ValidarParametroObjeto(ParametroObjetoEsperado(ParametroIdDoSegundoGrupo, ObjetoCodigoNotaFiscalDeEntrada, NomeDoObjetoNotaFiscalDeEntrada), notaFiscalDeEntrada);
    }

    [Fact]
    public void Deve_incluir_objetos()
    {
        Limpar();

        var objetosParaInserir = new List<ParametroCobrancaObjeto>
        {
            new() { ParametroId = 103, ObjetoCodigo = ObjetoCodigoNotaFiscalDeSaida },
            new() { ParametroId = 103, ObjetoCodigo = ObjetoCodigoNotaFiscalDeEntrada }
        };

        _repositorio.Incluir(objetosParaInserir);

        var inseridos = _banco.ObterTodos<ParametroCobrancaObjeto>(_bancoDoAddon)
            .Where(x => x.ParametroId == 103)
            .ToList();

        Assert.Equal(2, inseridos.Count);
        // Assert.Equal compares sequences in order, so the codes are sorted first. 13 sorts before
        // 18, which matches the expected list whatever order the table returns.
        Assert.Equal([ObjetoCodigoNotaFiscalDeSaida, ObjetoCodigoNotaFiscalDeEntrada], inseridos.Select(x => x.ObjetoCodigo).OrderBy(x => x));
    }

    [Fact]
    public void Deve_remover_objetos()
    {
        Limpar();

        _banco.Inserir(Tabela,
        [
            DadosDeParametroCobrancaObjetoParaTeste.ObterParametroObjeto(103, ObjetoCodigoNotaFiscalDeSaida),
            DadosDeParametroCobrancaObjetoParaTeste.ObterParametroObjeto(103, ObjetoCodigoNotaFiscalDeEntrada)
        ], _bancoDoAddon);

        // The rows to remove are loaded from the table, so they carry whatever keys the database
        // assigned, not just the two field values passed to the seed helper.
        var objetosParaRemover = _banco.ObterTodos<ParametroCobrancaObjeto>(_bancoDoAddon)
            .Where(x => x.ParametroId == 103)
            .ToList();

        _repositorio.Remover(objetosParaRemover);

        var remanescentes = _banco.ObterTodos<ParametroCobrancaObjeto>(_bancoDoAddon)
            .Where(x => x.ParametroId == 103)
            .ToList();

        Assert.Empty(remanescentes);
    }

    private static ParametroCobrancaObjeto ParametroObjetoEsperado(int parametroId, int objetoCodigo, string objetoNome)
    {
        return new ParametroCobrancaObjeto
        {
            ParametroId = parametroId,
            ObjetoCodigo = objetoCodigo,
            ObjetoNome = objetoNome
        };
    }

    /// <summary>
    /// ObjetoNome is compared as well because filling it in is part of what the read tests check.
    /// </summary>
    private void ValidarParametroObjeto(ParametroCobrancaObjeto objetoEsperado, ParametroCobrancaObjeto objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.ParametroId, objetoDoBanco.ParametroId);
        Assert.Equal(objetoEsperado.ObjetoCodigo, objetoDoBanco.ObjetoCodigo);
        Assert.Equal(objetoEsperado.ObjetoNome, objetoDoBanco.ObjetoNome);
    }

    private void Preparar()
    {
        Limpar();
        // The seed is inserted only after clearing, so the expected counts of two and three rows
        // stay exact across reruns.
        _banco.Inserir(Tabela, DadosDeParametroCobrancaObjetoParaTeste.ObterParametrosObjetoParaTeste(), _bancoDoAddon);
    }

    private void Limpar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
