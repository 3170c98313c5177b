/*
 * Integration tests for the partner bank-account repository, run against a real test database
 * resolved from the shared fixture's service provider. Each data test first calls Preparar, which
 * empties and reseeds the partner and account tables. It then queries the repository through one
 * of its lookups and checks codes, counts and the default-account flag against that seed data. The
 * remaining tests reach private members by reflection: the static default-account check, and the
 * LinqToDB mapping method, whose output is built into a fresh MappingSchema and compared column by
 * column.
 */
using System.Reflection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros;

/// <summary>
/// xUnit does not run test classes in the same collection in parallel, and they share one fixture.
/// This matters because every class here resets and reseeds the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioContaBancariaDoParceiro
{
    /// <summary>
    /// Table names passed to the test database helper; TabelaContas is also compared with the table
    /// name the mapping produces.
    /// </summary>
    private const string TabelaContas = "OCRB";
    private const string TabelaParceiros = "OCRD";

    private readonly ITodasAsContasBancariasDoParceiro _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IEmpresaLogada _empresa;

    public TestesDoRepositorioContaBancariaDoParceiro(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<ITodosOsParceiros>().ObterTodosPor([], null);
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _empresa = fixture.Provider.GetRequiredService<IEmpresaLogada>();
    }

    [Fact]
    public void Deve_obter_contas_do_parceiro_e_identificar_a_padrao()
    {
        Preparar();

        var contas = _repositorio.ObterPor("F000001");

        // Exactly two accounts are expected. Single throws if a code is missing or repeated, so
        // the flag checks below also catch duplicates.
        Assert.Equal(2, contas.Count);
        Assert.True(contas.Single(x => x.Codigo == 1).ContaPadrao);
        Assert.False(contas.Single(x => x.Codigo == 2).ContaPadrao);
    }

    [Fact]
    public void Deve_obter_conta_pelo_codigo()
    {
        Preparar();

        var conta = _repositorio.ObterPor(2);

        Assert.NotNull(conta);
        Assert.Equal("341", conta.CodigoDoBanco);
    }

    [Fact]
    public void Deve_retornar_nulo_para_codigo_inexistente()
    {
        Preparar();

        // A code absent from the seed data must give null rather than an exception.
        Assert.Null(_repositorio.ObterPor(999));
    }

    [Fact]
    public void Obter_todos_deve_retornar_vazio_por_usar_o_banco_como_codigo_do_parceiro()
    {
        Preparar();

        // An empty list is expected even though Preparar has just seeded accounts, so this pins
        // the current result of ObterTodos.
        Assert.Empty(_repositorio.ObterTodos());
    }

    [Fact]
    public void Deve_obter_conta_por_chave()
    {
        Preparar();

        // The key is bank code, branch and account number; seeded account 1 is expected to be the
        // only match.
        var conta = _repositorio.ObterPorChave("001", "1234", "99999");

        Assert.NotNull(conta);
        Assert.Equal(1, conta.Codigo);
    }

    [Fact]
    public void Deve_obter_contas_por_parceiro_e_banco()
    {
        Preparar();

        // Narrowing F000001's accounts to bank 341 leaves only account 2, the same account the
        // lookup by code reports with bank 341.
        var contas = _repositorio.ObterPor("F000001", "341", _empresa.CompanyDb);

        Assert.Single(contas);
        Assert.Equal(2, contas[0].Codigo);
    }

    [Fact]
    public void Deve_obter_contas_por_lista_de_parceiros_e_atualizar_conta_padrao()
    {
        Preparar();

        // With a null database argument, three accounts are expected across both partners, two of
        // them flagged as default.
        var contas = _repositorio.ObterPor(["F000001", "F000002"], null);

        Assert.Equal(3, contas.Count);
        Assert.Equal(2, contas.Count(x => x.ContaPadrao));
    }

    [Fact]
    public void Deve_obter_contas_por_lista_de_parceiros_com_banco_informado()
    {
        Preparar();

        Assert.Single(_repositorio.ObterPor(["F000002"], _empresa.CompanyDb));
    }

    [Fact]
    public void Deve_obter_contas_por_lista_de_codigos()
    {
        Preparar();

        // Code 999 has no row, so it is simply absent from the result. The codes are sorted before
        // comparing so the assertion does not depend on row order.
        var contas = _repositorio.ObterPor([1, 3, 999]);

        Assert.Equal(new[] { 1, 3 }, contas.Select(x => x.Codigo).OrderBy(x => x));
    }

    [Fact]
    public void Deve_pesquisar_conta_para_lista_de_selecao()
    {
        Preparar();

        // The repository must also implement the selection-list interface; otherwise this cast
        // throws InvalidCastException.
        var lista = (ITodasListaDeSelecao<ContaBancariaDoParceiro>)_repositorio;

        // Searches property CodigoDoBanco for 001 with no extra conditions; only account 1 is
        // expected.
        var contas = lista.ObterPor("CodigoDoBanco", "001", null);

        Assert.Single(contas);
        Assert.Equal(1, contas[0].Codigo);
    }

    [Fact]
    public void Deve_pesquisar_contas_do_parceiro_para_lista_de_selecao_sem_valor_pesquisado()
    {
        Preparar();
        var lista = (ITodasListaDeSelecao<ContaBancariaDoParceiro>)_repositorio;

        // As TortaRia.Web.API's partner-account search builds it when nothing is typed: the text conditions
        // carry no value, the partner condition narrows them.
        var contas = lista.ObterPor(string.Empty, string.Empty, new List<CondicaoListaDeSelecao>
        {
            new() { Propriedade = nameof(ContaBancariaDoParceiro.NumeroDaConta), Operacao = CondicaoOperacaoEnum.Contem, CriterioConsulta = CriterioConsultaEnum.Or },
            new() { Propriedade = nameof(ContaBancariaDoParceiro.NomeDaConta), Operacao = CondicaoOperacaoEnum.Contem, CriterioConsulta = CriterioConsultaEnum.Or },
            new() { Propriedade = nameof(ContaBancariaDoParceiro.CodigoDoParceiro), Operacao = CondicaoOperacaoEnum.Igual, ValorDaPropriedade = "F000001" }
        });

        // Both of F000001's accounts come back, so text conditions with no value must not filter
        // anything out.
        Assert.Equal(new[] { 1, 2 }, contas.Select(x => x.Codigo).OrderBy(x => x));
    }

    [Fact]
    public void Deve_retornar_verdadeiro_ao_comparar_conta_e_parceiro_nulos()
    {
        // If the private method is renamed or its binding changes, GetMethod returns null. The
        // null-forgiving operator then lets Invoke fail with a NullReferenceException instead of a
        // clear message.
        var metodo = typeof(TodasAsContasBancariasDoParceiro)
            .GetMethod("ValidaSeAContaEhPadrao", BindingFlags.Static | BindingFlags.NonPublic);

        // A null account paired with a null partner is expected to count as a match.
        Assert.True((bool)metodo!.Invoke(null, [null, null])!);
    }

    [Fact]
    public void Deve_retornar_falso_ao_validar_conta_sem_parceiro()
    {
        var metodo = typeof(TodasAsContasBancariasDoParceiro)
            .GetMethod("ValidaSeAContaEhPadrao", BindingFlags.Static | BindingFlags.NonPublic);
        ContaBancariaDoParceiro conta = new()
        {
            CodigoDoBanco = "001",
            NumeroDaAgencia = "1234",
            NumeroDaConta = "99999"
        };

        // An account with bank details, passed without a partner, is expected not to be treated as
        // default.
        Assert.False((bool)metodo!.Invoke(null, [conta, null])!);
    }

    [Fact]
    public void Deve_definir_mapeamento_da_conta_bancaria()
    {
        var schema = new MappingSchema();
        var builder = new FluentMappingBuilder(schema);

        var metodo = typeof(TodasAsContasBancariasDoParceiro)
            .GetMethod("DefinirExtrutura", BindingFlags.Instance | BindingFlags.NonPublic);
        // DefinirExtrutura writes into this local builder. Build then applies the fluent
        // definitions to the schema, and the descriptor is read only after that.
        metodo!.Invoke(_repositorio, [builder]);
        builder.Build();

        var descritor = schema.GetEntityDescriptor(typeof(ContaBancariaDoParceiro));

        Assert.Equal(TabelaContas, descritor.TableName);
        Assert.DoesNotContain(descritor.Columns, x => x.MemberName == "ContaPadrao");
        Dictionary<string, string> colunasEsperadas = new()
        {
            ["Codigo"] = "AbsEntry",
            ["CodigoDoBanco"] = "BankCode",
            ["CodigoDoParceiro"] = "CardCode",
            ["NumeroDaAgencia"] = "Branch",
            ["DigitoVerificadoDaAgencia"] = "BranchChk",
            ["NumeroDaConta"] = "Account",
            ["DigitoVerificadoDaConta"] = "ControlKey",
            ["NomeDaConta"] = "AcctName",
            ["TipoConta"] = "U_TipoConta",
            ["TipoChavePix"] = "U_TipoChavePix",
            ["ChavePix"] = "U_ChavePix",
            ["Operacao"] = "U_IB_Operacao",
            ["CodigoDeRoteamentoDoBeneficiario"] = "ABARoutNum"
        };
        // Single fails both when a property is unmapped and when it is mapped twice, so each entry
        // checks presence as well as the column name.
        Assert.All(colunasEsperadas, item =>
            Assert.Equal(item.Value, descritor.Columns.Single(x => x.MemberName == item.Key).ColumnName));
    }

    private void Preparar()
    {
        // Both tables are emptied before reseeding so rows left by other tests cannot change the
        // counts; partners are inserted before their accounts.
        _banco.LimparTabela(TabelaContas);
        _banco.LimparTabela(TabelaParceiros);

        DadosDeParceiroParaTeste.ObterParceirosParaTeste().ForEach(x => _banco.Inserir(TabelaParceiros, x));
        DadosDeContaBancariaDoParceiroParaTeste.ObterContasParaTeste().ForEach(x => _banco.Inserir(TabelaContas, x));
    }
}
