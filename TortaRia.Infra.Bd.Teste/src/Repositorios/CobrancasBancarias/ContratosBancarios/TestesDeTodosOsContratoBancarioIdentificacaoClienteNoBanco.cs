/*
 * Integration tests for the repository that stores customer identifications at the bank per
 * contract, run against a real table. Each test seeds the table through Preparar or empties it
 * through Limpar, then exercises one lookup, insert, update or removal. Seed rows are located with
 * the database helper by contract and bank code because their Ids are not known in advance.
 * Written rows are re-read by Id through the helper, so the check is independent of the
 * repository's own queries. The assertions depend on the seed data, for example two rows for
 * contract 10 and one for contract 20.
 */
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancarioIdentificacaoClienteNoBanco
{
    /// <summary>
    /// Table name used only by Preparar and Limpar for direct seeding and clearing.
    /// </summary>
    private const string Tabela = "IV_IB_ContractBankCustomerIdBank";
    private readonly ITodosOsContratoBancarioIdentificacaoClienteNoBanco _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsContratoBancarioIdentificacaoClienteNoBanco(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioIdentificacaoClienteNoBanco>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Database name passed to every helper call.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    #region ObterPor

    [Fact]
    public void Deve_obter_identificacao_pelo_codigo()
    {
        Preparar();
        // The test doesn't know the Id in advance, so it takes it from the seeded row matched by
        // contract 10 and bank code BANCO-1.
        var cliente = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.ContratoId == 10 && x.ClienteNoBanco == "BANCO-1",
            _bancoDoAddon);

        var todos = _repositorio.ObterPor(cliente.Id);

        Assert.Equal(cliente.Id, todos.Id);
        Assert.Equal(10, todos.ContratoId);
        Assert.Equal("C0001", todos.ParceiroCodigo);
        Assert.Equal("EMP-1", todos.ClienteNaEmpresa);
        Assert.Equal("Cliente Um", todos.NomeDoCliente);
        Assert.Equal("BANCO-1", todos.ClienteNoBanco);
        Assert.Equal(new DateTime(2026, 8, 10), todos.DataDeInclusao);
        Assert.False(todos.Excluido);
        Assert.Null(todos.DataDeExclusao);
        Assert.Equal("SP", todos.Uf);
        Assert.Equal("REC-1", todos.RecorrenciaId);
        Assert.Equal(1, todos.RecorrenciaStatus);
    }

    [Fact]
    public void Deve_obter_identificacao_excluida_pelo_codigo()
    {
        Preparar();
        // The BANCO-3 seed row is expected to be flagged as excluded with an exclusion date. This
        // shows that lookup by Id still returns excluded rows.
        var cliente = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.ContratoId == 20 && x.ClienteNoBanco == "BANCO-3",
            _bancoDoAddon);

        var todos = _repositorio.ObterPor(cliente.Id);

        Assert.True(todos.Excluido);
        Assert.Equal(new DateTime(2026, 8, 13), todos.DataDeExclusao);
    }

    [Fact]
    public void Deve_obter_identificacao_pelo_cliente_no_banco()
    {
        Preparar();

        // Looks up by contract id plus the customer's code at the bank.
        var cliente = _repositorio.ObterPor(10, "BANCO-2");

        Assert.Equal("C0002", cliente.ParceiroCodigo);
    }

    [Fact]
    public void Deve_obter_identificacao_pelo_cliente_na_empresa()
    {
        Preparar();

        // Looks up by the customer's code in the company instead. EMP-2 and BANCO-2 are expected
        // on the same seed row.
        var cliente = _repositorio.ObterPorCodigoNaEmpresa(10, "EMP-2");

        Assert.Equal("BANCO-2", cliente.ClienteNoBanco);
    }
    #endregion

    #region ObterTodosPor

    [Fact]
    public void Deve_obter_todas_as_identificacoes_do_contrato()
    {
        Preparar();

        var todos = _repositorio.ObterTodosPor(10);

        Assert.Equal(2, todos.Count);
    }

    [Fact]
    public void Deve_obter_identificacoes_do_contrato_pelas_recorrencias()
    {
        Preparar();

        // Passes only REC-2, so the single match shows the filter on recurrence ids, and not just
        // the contract, is applied.
        var identificacoes = _repositorio.ObterPorContratoRecorrencia(
            contratoId: 10,
            recorrenciasIds: ["REC-2"]);

        var cliente = Assert.Single(identificacoes);
        Assert.Equal("REC-2", cliente.RecorrenciaId);
    }

    [Fact]
    public void Deve_obter_identificacoes_validas_para_recorrencia()
    {
        Preparar();

        // Sorted before comparing so the result doesn't depend on the order the repository returns
        // rows. Assert.Equal then compares the two sequences element by element.
        var recorrenciasId = _repositorio.ObterParaRecorrencia([10, 20])
            .Select(x => x.RecorrenciaId)
            .OrderBy(x => x);

        Assert.Equal(["REC-1", "REC-2"], recorrenciasId);
    }
    #endregion

    #region Incluir

    [Fact]
    public void Deve_incluir_identificacao()
    {
        // Only clears the table, so contract 30 identifies the inserted row unambiguously below.
        Limpar();

        _repositorio.Incluir([new ContratoBancarioIdentificacaoClienteNoBanco()
        {
            ContratoId = 30,
            ParceiroCodigo = "C0009",
            ClienteNaEmpresa = "EMP-9",
            NomeDoCliente = "Cliente Nove",
            ClienteNoBanco = "BANCO-9",
            DataDeInclusao = new DateTime(2026, 8, 14),
            RecorrenciaId = "REC-9",
            RecorrenciaStatus = 1
        }]);

        // No Id was set on insert, so the row is found by its contract, which is unique here.
        var cliente = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.ContratoId == 30,
            _bancoDoAddon);
        Assert.Equal("EMP-9", cliente.ClienteNaEmpresa);
    }
    #endregion

    #region Atualizar

    [Fact]
    public void Deve_atualizar_identificacao()
    {
        Preparar();
        var cliente = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.ContratoId == 10 && x.ClienteNoBanco == "BANCO-1",
            _bancoDoAddon);
        // Only the name changes, so the re-read by Id checks that Atualizar persists ordinary
        // fields.
        cliente.NomeDoCliente = "Cliente atualizado";

        _repositorio.Atualizar([cliente]);

        var alterado = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.Id == cliente.Id,
            _bancoDoAddon);
        Assert.Equal("Cliente atualizado", alterado.NomeDoCliente);
    }

    [Fact]
    public void Deve_atualizar_somente_dados_da_recorrencia()
    {
        Preparar();
        var cliente = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.ContratoId == 10 && x.ClienteNoBanco == "BANCO-1",
            _bancoDoAddon);
        cliente.RecorrenciaId = "REC-NOVA";
        // The name is also changed in memory. Asserting afterwards that the stored name is still
        // Cliente Um proves AtualizarDadosRecorrencia writes only the recurrence fields.
        cliente.NomeDoCliente = "não alterar";

        _repositorio.AtualizarDadosRecorrencia(cliente);

        var alterado = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.Id == cliente.Id,
            _bancoDoAddon);
        Assert.Equal("REC-NOVA", alterado.RecorrenciaId);
        Assert.Equal("Cliente Um", alterado.NomeDoCliente);
    }
    #endregion

    #region Remover

    [Fact]
    public void Deve_remover_identificacao()
    {
        Preparar();
        var cliente = _banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.ContratoId == 20 && x.ClienteNoBanco == "BANCO-3",
            _bancoDoAddon);

        _repositorio.Remover([cliente]);

        // Queried by Id, the one key known to match exactly the removed row.
        Assert.Null(_banco.ObterPor<ContratoBancarioIdentificacaoClienteNoBanco>(x =>
            x.Id == cliente.Id,
            _bancoDoAddon));
    }

    [Fact]
    public void Deve_remover_identificacoes_pelos_contratos()
    {
        Preparar();

        // This overload takes a collection of contract ids. Removing contract 10 must leave the
        // single seed row of contract 20 untouched.
        _repositorio.Remover([10]);

        Assert.Empty(_repositorio.ObterTodosPor(10));
        Assert.Single(_repositorio.ObterTodosPor(20));
    }
    #endregion

    #region Preparar/Limpar
    /// <summary>
    /// Empties the table and reinserts the seed identifications, giving every test the same
    /// starting rows.
    /// </summary>
    private void Preparar()
    {
        Limpar();

        foreach (var item in DadosDeContratoBancarioParaTeste.ObterIdentificacoesDeCliente())
            _banco.Inserir(Tabela, item, _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
    #endregion
}
