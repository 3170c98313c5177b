/*
 * Integration tests for the ITodosOsExtratoProcessamento repository, run against a real test
 * database. They cover lookup by id, filtered queries, insert, update, removal, the
 * file-already-processed check and the status-and-user update. Each test seeds rows as column
 * dictionaries through IBancoDeDadosParaTeste, builds the matching domain object with
 * ObterExtratoProcessamento, and copies in the database-assigned id with ComIdPersistido. It then
 * calls the repository and compares the result field by field through the three nested Validar
 * helpers. The order is seed, then build the expected objects, then query, because ComIdPersistido
 * reads ids from rows that must already exist.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos.Filtros;
using Microsoft.Extensions.DependencyInjection;
using static TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos.DadosDeExtratoProcessamentoParaTeste;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos;

/// <summary>
/// This named xUnit collection keeps the class from running in parallel with other classes in the
/// same collection. That matters because they share one database and each test here empties the
/// tables it touches.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsExtratoProcessamento
{
    /// <summary>
    /// The repository under test, resolved from the shared fixture's service provider.
    /// </summary>
    private readonly ITodosOsExtratoProcessamento _todosOsExtratoProcessamento;
    /// <summary>
    /// Direct table access used to seed rows, clear tables and read back stored state without going
    /// through the repository under test.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Header and line table names for the raw clear and insert calls. They must be the tables the
    /// repository reads, or the seeded rows would be invisible to it.
    /// </summary>
    private const string TabelaExtratoProcessamento = "IV_IB_ExtratoProcessamento";
    private const string TabelaExtratoProcessamentoLinha = "IV_IB_ExtratoProcessamentoLinha";
    /// <summary>
    /// Three ascending dates, five days apart (10, 15 and 20 September), used by the creation-date
    /// and statement-date tests. The gaps let each range bound include or exclude exactly one row.
    /// </summary>
    private static readonly DateTime PrimeiraData = new(2026, 9, 10);
    private static readonly DateTime SegundaData = new(2026, 9, 15);
    private static readonly DateTime TerceiraData = new(2026, 9, 20);
    /// <summary>
    /// Two configuration ids where only their difference matters: the configuration filter keeps
    /// the row with this id and drops the one with the other.
    /// </summary>
    private const int IdDaConfiguracaoFiltrada = 41;

    private const int IdDeOutraConfiguracao = 42;

    /// <summary>
    /// A user name distinct from the "manager" used by the other rows, so the user filter and the
    /// status-and-user update have a value that can be told apart.
    /// </summary>
    private const string UsuarioFiltrado = "usuario.conciliacao";

    /// <summary>
    /// xUnit creates a new instance for each test. The fixture is shared across the collection, so
    /// both services come from the same provider and therefore the same database.
    /// </summary>
    public TesteTodosOsExtratoProcessamento(TesteFixture fixture)
    {
        // GetRequiredService throws when the service is not registered, so a wrong DI setup fails
        // the test here, before any query runs.
        _todosOsExtratoProcessamento = fixture.Provider.GetRequiredService<ITodosOsExtratoProcessamento>()
            ?? throw new Exception("Serviço ITodosOsExtratoProcessamento não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    #region Obter por

    /// <summary>
    /// The two rows differ only in description. Looking up the first row's persisted id must return
    /// that row and not the other.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_processamento_de_extrato_por_id()
    {
        // Seeding clears the header table first, so the table holds exactly these two rows.
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "001", "manager"
            )
        );

        // This object is built after the insert so that ComIdPersistido can find the row by
        // description and take the id the database assigned to it.
        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        var objetoDoBanco = _todosOsExtratoProcessamento.ObterPor(esperado.Id);

        ValidarExtratoProcessamento(esperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_retornar_nulo_ao_obter_processamento_de_extrato_por_id_inexistente()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        // No seeded row carries -1 as its id. The repository is expected to return null here
        // rather than throw.
        var objetoDoBanco = _todosOsExtratoProcessamento.ObterPor(-1);

        Assert.Null(objetoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_processamentos_de_extrato_sem_filtros()
    {
        // The table is emptied before these rows go in, which is why the unfiltered call below
        // returns exactly two rows.
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste("extrato-beldelor-20260915.ret", "001", "manager"),
            ObterExtratoProcessamentoParaTeste("extrato-itau-20260915.ret", "001", "manager")
        );

        var esperado1 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager"
            )
        );

        // With no filters, ObterPor returns every row in the table.
        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor();

        Assert.Equal(2, objetosDoBanco.Count);
        // Rows are picked out by description, so the test does not depend on the order ObterPor
        // returns them in.
        ValidarExtratoProcessamento(
            esperado1,
            objetosDoBanco.First(x => x.Descricao == "extrato-beldelor-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-itau-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_banco()
    {
        // The two rows differ only in bank code, "001" and "341".
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "341", "manager"
            )
        );

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "341", "manager"
            )
        );

        // Filtering by "341" must keep the Itau row and drop the "001" row.
        var filtro = new FiltraExtratoMovimentoPorBanco
        {
            BancoCodigo = "341"
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_combinando_filtros_por_banco_e_status()
    {
        // Three rows: bank 001 with the default status, bank 001 with ErroParaProcessar, and bank
        // 341 with ErroParaProcessar.
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260916.ret", "001", "manager",
                status: ExtratoProcessamentoStatusEnum.ErroParaProcessar
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "341", "manager",
                status: ExtratoProcessamentoStatusEnum.ErroParaProcessar
            )
        );

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260916.ret", "001", "manager",
                status: ExtratoProcessamentoStatusEnum.ErroParaProcessar
            )
        );

        // Filters passed together combine as AND. The first row matches the bank but not the
        // status, and the third matches the status but not the bank. Only the second row matches
        // both, so it is the only one returned.
        var filtroDeBanco = new FiltraExtratoMovimentoPorBanco
        {
            BancoCodigo = "001"
        };
        // StatusIds holds integer values, so the enum member is cast before it goes into the list.
        var filtroDeStatus = new FiltraExtratoMovimentoPorStatus
        {
            StatusIds =
            [
                (int)ExtratoProcessamentoStatusEnum.ErroParaProcessar
            ]
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtroDeBanco, filtroDeStatus);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_configuracao_de_extrato()
    {
        // The two rows differ only in configuration id, so whether a row is returned depends on
        // the configuration filter alone.
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret",
                "001",
                "manager",
                configuracaoExtratoId: IdDaConfiguracaoFiltrada
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret",
                "001",
                "manager",
                configuracaoExtratoId: IdDeOutraConfiguracao
            )
        );

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret",
                "001",
                "manager",
                configuracaoExtratoId: IdDaConfiguracaoFiltrada
            )
        );

        var filtro = new FiltraExtratoProcessamentoPorConfiguracaoExtrato
        {
            ConfiguracaoExtratoId = IdDaConfiguracaoFiltrada
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_ids()
    {
        // Three rows are seeded and only the ids of the first and third go into the filter, so the
        // middle Itau row must be left out.
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste("extrato-beldelor-20260915.ret", "001", "manager"),
            ObterExtratoProcessamentoParaTeste("extrato-itau-20260915.ret", "001", "manager"),
            ObterExtratoProcessamentoParaTeste("extrato-bradesco-20260915.ret", "001", "manager")
        );

        var esperado1 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-bradesco-20260915.ret", "001", "manager"
            )
        );

        // Ids are read after seeding because the database assigns them. Values fixed in the test
        // could not be relied on.
        var filtro = new FiltraExtratoProcessamentoPorIds
        {
            Ids =
            [
                esperado1.Id,
                esperado2.Id
            ]
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Equal(2, objetosDoBanco.Count);
        ValidarExtratoProcessamento(
            esperado1,
            objetosDoBanco.First(x => x.Descricao == "extrato-beldelor-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-bradesco-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_status()
    {
        // The first row keeps the builder's default status and the second is set to
        // ErroParaProcessar, so filtering by that status returns one row.
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "001", "manager",
                status: ExtratoProcessamentoStatusEnum.ErroParaProcessar
            )
        );

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager",
                status: ExtratoProcessamentoStatusEnum.ErroParaProcessar
            )
        );

        var filtro = new FiltraExtratoMovimentoPorStatus
        {
            StatusIds =
            [
                (int)ExtratoProcessamentoStatusEnum.ErroParaProcessar
            ]
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_usuario()
    {
        // Only the first row uses UsuarioFiltrado. The second keeps "manager".
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", UsuarioFiltrado
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "001", "manager"
            )
        );

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", UsuarioFiltrado
            )
        );

        // Filtering by UsuarioFiltrado must return the BeldeLor row only.
        var filtro = new FiltraExtratoProcessamentoPorUsuario
        {
            UsuarioProcesso = UsuarioFiltrado
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_periodo_de_criacao()
    {
        // Seeds rows created on the 10th, 15th and 20th.
        InserirProcessamentosCriadosEmDatasDiferentes();

        var esperado1 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager", dataDeCriacao: PrimeiraData
            )
        );

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager", dataDeCriacao: SegundaData
            )
        );

        // Both bounds are inclusive. The rows created on the 10th and 15th fall in [PrimeiraData,
        // SegundaData] and the row from the 20th does not, which gives a count of 2.
        var filtro = new FiltraExtratoMovimentoPorDataCriacao
        {
            DataDeInicio = PrimeiraData,
            DataDeTermino = SegundaData
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Equal(2, objetosDoBanco.Count);
        ValidarExtratoProcessamento(
            esperado1,
            objetosDoBanco.First(x => x.Descricao == "extrato-beldelor-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-itau-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_criados_a_partir_de_uma_data()
    {
        InserirProcessamentosCriadosEmDatasDiferentes();

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager", dataDeCriacao: SegundaData
            )
        );

        var esperado3 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-bradesco-20260915.ret", "001", "manager", dataDeCriacao: TerceiraData
            )
        );

        // With only DataDeInicio set, the range has no upper limit. The start is inclusive, so the
        // rows from the 15th and 20th come back and the 10th does not.
        var filtro = new FiltraExtratoMovimentoPorDataCriacao
        {
            DataDeInicio = SegundaData
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Equal(2, objetosDoBanco.Count);
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-itau-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado3,
            objetosDoBanco.First(x => x.Descricao == "extrato-bradesco-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_criados_ate_uma_data()
    {
        InserirProcessamentosCriadosEmDatasDiferentes();

        var esperado1 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager", dataDeCriacao: PrimeiraData
            )
        );

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager", dataDeCriacao: SegundaData
            )
        );

        // With only DataDeTermino set, the range has no lower limit. The end is inclusive, so the
        // rows from the 10th and 15th come back and the 20th does not.
        var filtro = new FiltraExtratoMovimentoPorDataCriacao
        {
            DataDeTermino = SegundaData
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Equal(2, objetosDoBanco.Count);
        ValidarExtratoProcessamento(
            esperado1,
            objetosDoBanco.First(x => x.Descricao == "extrato-beldelor-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-itau-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_por_periodo_do_extrato()
    { 
        // Seeds rows whose statement dates are the 10th, 15th and 20th, with creation dates left
        // at the builder's default.
        InserirProcessamentosComDatasDeExtratoDiferentes();

        var esperado1 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager", dataExtrato: SegundaData
            )
        );

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-bradesco-20260915.ret", "001", "manager", dataExtrato: TerceiraData
            )
        );

        // The same inclusive-range logic, applied to the statement date instead of the creation
        // date. The dates 15 and 20 lie within [SegundaData, TerceiraData] and the 10th does not.
        var filtro = new FiltraExtratoMovimentoPorDataExtrato
        {
            DataDeInicio = SegundaData,
            DataDeTermino = TerceiraData
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Equal(2, objetosDoBanco.Count);
        ValidarExtratoProcessamento(
            esperado1,
            objetosDoBanco.First(x => x.Descricao == "extrato-itau-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-bradesco-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_com_data_do_extrato_a_partir_de_uma_data()
    {
        InserirProcessamentosComDatasDeExtratoDiferentes();

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-bradesco-20260915.ret", "001", "manager", dataExtrato: TerceiraData
            )
        );

        // The start equals the latest statement date, so only that row qualifies. This confirms
        // that the start bound is inclusive.
        var filtro = new FiltraExtratoMovimentoPorDataExtrato
        {
            DataDeInicio = TerceiraData
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_com_data_do_extrato_ate_uma_data()
    {
        InserirProcessamentosComDatasDeExtratoDiferentes();

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager", dataExtrato: PrimeiraData
            )
        );

        // The end equals the earliest statement date, so only the first row qualifies. This
        // confirms that the end bound is inclusive.
        var filtro = new FiltraExtratoMovimentoPorDataExtrato
        {
            DataDeTermino = PrimeiraData
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ignorar_filtros_de_data_sem_inicio_e_sem_termino_ao_obter_processamentos_de_extrato()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste("extrato-beldelor-20260915.ret", "001", "manager"),
            ObterExtratoProcessamentoParaTeste("extrato-itau-20260915.ret", "001", "manager")
        );

        var esperado1 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        var esperado2 = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-itau-20260915.ret", "001", "manager"
            )
        );

        // Date filters with neither bound set must not restrict the query. Passing one of each
        // kind still returns both seeded rows.
        var filtroDeCriacao = new FiltraExtratoMovimentoPorDataCriacao();
        var filtroDeExtrato = new FiltraExtratoMovimentoPorDataExtrato();

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtroDeCriacao, filtroDeExtrato);

        Assert.Equal(2, objetosDoBanco.Count);
        ValidarExtratoProcessamento(
            esperado1,
            objetosDoBanco.First(x => x.Descricao == "extrato-beldelor-20260915.ret")
        );
        ValidarExtratoProcessamento(
            esperado2,
            objetosDoBanco.First(x => x.Descricao == "extrato-itau-20260915.ret")
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_quando_a_conta_da_linha_contem_a_conta_filtrada()
    {
        // The helper seeds the three headers and the account lines, and returns the BeldeLor row
        // with its persisted id.
        var esperado = InserirProcessamentosComLinhasDoBeldeLorEDoItau();

        // The BeldeLor line's account is "12345-6", which contains "12345". The Itau line's
        // "98765-4" does not, and the Bradesco row has no line, so one row is returned.
        var filtro = new FiltraExtratoProcessamentoPorContaBancaria
        {
            ContaBancaria = "12345"
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_processamentos_de_extrato_quando_a_conta_filtrada_contem_a_conta_da_linha()
    {
        var esperado = InserirProcessamentosComLinhasDoBeldeLorEDoItau();

        // "0123456" contains "12345" but not the literal "12345-6". The expected single match
        // therefore holds only if the comparison leaves out the "-6" suffix of the line's account.
        // The Itau account "98765" is not inside the filter.
        var filtro = new FiltraExtratoProcessamentoPorContaBancaria
        {
            ContaBancaria = "0123456"
        };

        var objetosDoBanco = _todosOsExtratoProcessamento.ObterPor(filtro);

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(esperado, objetosDoBanco.First());
    }

    #endregion

    #region Incluir, Atualizar e Remover

    [Fact]
    public void Deve_ser_possivel_incluir_processamento_de_extrato()
    {
        // The table is cleared directly, not through InserirProcessamentos, because this test
        // inserts through the repository itself.
        _banco.LimparTabela(TabelaExtratoProcessamento);

        var esperado = ObterExtratoProcessamento(
            "extrato-beldelor-20260915.ret", "001", "manager"
        );

        // Incluir returns the new row's id. The assertions below require it to equal the id stored
        // for the row read back by description.
        var retorno = _todosOsExtratoProcessamento.Incluir(esperado);

        
        // The row is read back by raw table access, so the check does not depend on the
        // repository's own read methods.
        var objetoDoBanco = _banco.ObterPor<ExtratoProcessamento>(
            x => x.Descricao == "extrato-beldelor-20260915.ret"
        );

        Assert.NotNull(objetoDoBanco);
        Assert.Equal(retorno, objetoDoBanco.Id);

        // The id is skipped because the expected object was never given one. Every other field,
        // creation date included, must be the same after the round trip.
        ValidarExtratoProcessamentoIgnorandoId(esperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_processamentos_de_extrato()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        // The expected object carries the persisted id with a new hash, status Processado and an
        // initial balance of 18900.40.
        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager",
                hashArquivo: "2c26b46b68ffc68ff99b453c1d30413413422d706483bfa0f98a5e886266e7ae",
                status: ExtratoProcessamentoStatusEnum.Processado,
                saldoInicial: 18900.40M
            )
        );

        // After Atualizar, every field read back must match the expected object, including the id
        // and the creation date.
        _todosOsExtratoProcessamento.Atualizar(esperado);

        var objetoDoBanco = _banco.ObterPor<ExtratoProcessamento>(
            x => x.Descricao == "extrato-beldelor-20260915.ret"
        );

        ValidarExtratoProcessamento(esperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_remover_processamentos_de_extrato()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "001", "manager"
            )
        );

        // The entity to remove is read from the database so that it carries the real id.
        var esperado = _banco.ObterPor<ExtratoProcessamento>(
            x => x.Descricao == "extrato-beldelor-20260915.ret"
        );

        // Remover is expected to delete only that row, leaving the Itau row as the one survivor.
        _todosOsExtratoProcessamento.Remover(esperado);

        // The table is read directly, so the count reflects what was actually deleted.
        var objetosDoBanco = _banco.ObterTodos<ExtratoProcessamento>();

        Assert.Single(objetosDoBanco);
        ValidarExtratoProcessamento(
            ComIdPersistido(
                ObterExtratoProcessamento(
                    "extrato-itau-20260915.ret", "001", "manager"
                )
            ),
            objetosDoBanco.First()
        );
    }

    #endregion

    #region Outros métodos de testes customizados

    [Fact]
    public void Deve_existir_processamento_de_extrato_para_o_arquivo_e_banco()
    {
        // The file date is the default statement date plus 14:25. The check below is still
        // expected to find the row, so the match must use the date and not the exact time of day.
        var horaDoArquivo = new TimeSpan(14, 25, 0);
        var dataDoArquivo = DataExtratoPadrao.Add(horaDoArquivo);

        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        // The arguments are, in order, bank code, file name and file date.
        var existeProcessamento = _todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(
            "001",
            "extrato-beldelor-20260915.ret",
            dataDoArquivo
        );

        Assert.True(existeProcessamento);
    }

    [Fact]
    public void Nao_deve_existir_processamento_de_extrato_para_o_arquivo_em_outro_banco()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        // Same file name and date, but bank "341" instead of the seeded "001". The bank code is
        // part of the match, so the result must be false.
        var existeProcessamento = _todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(
            "341",
            "extrato-beldelor-20260915.ret",
            DataExtratoPadrao
        );

        Assert.False(existeProcessamento);
    }

    [Fact]
    public void Nao_deve_existir_processamento_de_extrato_para_o_arquivo_e_banco_em_outra_data()
    {
        // One day after the seeded statement date. The check must fail even though the bank and
        // file name match.
        var outraData = DataExtratoPadrao.AddDays(1);

        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        var existeProcessamento = _todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(
            "001",
            "extrato-beldelor-20260915.ret",
            outraData
        );

        Assert.False(existeProcessamento);
    }

    [Fact]
    public void Deve_existir_processamento_de_extrato_para_o_arquivo_banco_e_hash()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager",
                hashArquivo: "9f86d081884c7d659a2feaa0c55ad015a3bf4f1b2b0b822cd15d6c15b0f00a08"
            )
        );

        // The optional fourth argument adds the file hash to the match. Passing the same hash as
        // the seeded row gives true.
        var existeProcessamento = _todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(
            "001",
            "extrato-beldelor-20260915.ret",
            DataExtratoPadrao,
            "9f86d081884c7d659a2feaa0c55ad015a3bf4f1b2b0b822cd15d6c15b0f00a08"
        );

        Assert.True(existeProcessamento);
    }

    [Fact]
    public void Nao_deve_existir_processamento_de_extrato_para_o_arquivo_e_banco_com_outro_hash()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager",
                hashArquivo: "9f86d081884c7d659a2feaa0c55ad015a3bf4f1b2b0b822cd15d6c15b0f00a08"
            )
        );

        // A different hash with the bank, file and date unchanged gives false. When a hash is
        // passed, it must match as well.
        var existeProcessamento = _todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(
            "001",
            "extrato-beldelor-20260915.ret",
            DataExtratoPadrao,
            "fcde2b2edba56bf408601fb721fe9b5c338d10ee429ea04fae5511b68fbf8fb9"
        );

        Assert.False(existeProcessamento);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_status_e_usuario_do_processamento_de_extrato()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );

        // The id is read after seeding because AtualizarStatusEUsuario takes the id, not the
        // entity.
        var idEsperado = ObterIdDoProcessamentoPelaDescricao("extrato-beldelor-20260915.ret");
        
        // The state expected after the update: user UsuarioFiltrado and status EmProcessamento,
        // with all other fields as seeded.
        var transacaoOnlineEsperada = ObterExtratoProcessamento(
            "extrato-beldelor-20260915.ret", "001", UsuarioFiltrado,
            status: ExtratoProcessamentoStatusEnum.EmProcessamento
        );

        // A window of one second on either side of the call lets the test check the creation date
        // without depending on exact clock values.
        var dataSegundosAntesProcessar = DateTime.Now.AddSeconds(-1);
        
        // Only the id, the new status and the user are passed. The rest of the row is expected to
        // stay as seeded.
        _todosOsExtratoProcessamento.AtualizarStatusEUsuario(
            idEsperado,
            ExtratoProcessamentoStatusEnum.EmProcessamento,
            UsuarioFiltrado
      );

        var dataSegundosDepoisProcessar = DateTime.Now.AddSeconds(1);
        var objetoDoBanco = 
            _banco.ObterPor<ExtratoProcessamento>(
                x => x.Descricao == "extrato-beldelor-20260915.ret"
      );

        Assert.NotNull(objetoDoBanco);
        Assert.Equal(idEsperado, objetoDoBanco.Id);
        // The update is expected to set DataDeCriacao to the current time. It is checked against
        // the window here and left out of the field-by-field comparison below.
        Assert.InRange(objetoDoBanco.DataDeCriacao, dataSegundosAntesProcessar, dataSegundosDepoisProcessar);
        ValidarExtratoProcessamentoIgnorandoIdEDataDeCriacao(transacaoOnlineEsperada, objetoDoBanco);
    }
    
    #endregion

    #region Internos

    /// <summary>
    /// Every seeding path goes through here. The header table is emptied before inserting, so rows
    /// from earlier tests never leak into counts such as Assert.Single. Each dictionary is one row
    /// of column values.
    /// </summary>
    private void InserirProcessamentos(params Dictionary<string, object>[] processamentos)
    {
        _banco.LimparTabela(TabelaExtratoProcessamento);
        _banco.Inserir(TabelaExtratoProcessamento, processamentos.ToList());
    }

    /// <summary>
    /// Seeds three rows created on PrimeiraData, SegundaData and TerceiraData, with the statement
    /// date left at the builder's default. The creation-date tests build their expected objects
    /// with the same arguments so that the fields line up.
    /// </summary>
    private void InserirProcessamentosCriadosEmDatasDiferentes()
    {
        var primeiroProcessamento = ObterExtratoProcessamentoParaTeste(
            "extrato-beldelor-20260915.ret", "001", "manager", dataDeCriacao: PrimeiraData
        );
        var segundoProcessamento = ObterExtratoProcessamentoParaTeste(
            "extrato-itau-20260915.ret", "001", "manager", dataDeCriacao: SegundaData
        );
        var terceiroProcessamento = ObterExtratoProcessamentoParaTeste(
            "extrato-bradesco-20260915.ret", "001", "manager", dataDeCriacao: TerceiraData
        );

        InserirProcessamentos(primeiroProcessamento, segundoProcessamento, terceiroProcessamento);
    }

    /// <summary>
    /// Seeds the same three descriptions but varies the statement date, leaving the creation date
    /// at its default, for the statement-date tests.
    /// </summary>
    private void InserirProcessamentosComDatasDeExtratoDiferentes() =>
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager", dataExtrato: PrimeiraData
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "001", "manager", dataExtrato: SegundaData
            ),
            ObterExtratoProcessamentoParaTeste(
                "extrato-bradesco-20260915.ret", "001", "manager", dataExtrato: TerceiraData
            )
        );

    /// <summary>
    /// Seeds three headers but gives account lines to only two of them: BeldeLor (bank 001) gets
    /// "12345-6" and Itau (bank 341) gets "98765-4". Bradesco gets none, so it can never match an
    /// account filter. Returns the BeldeLor expected object with its persisted id.
    /// </summary>
    private ExtratoProcessamento InserirProcessamentosComLinhasDoBeldeLorEDoItau()
    {
        InserirProcessamentos(
            ObterExtratoProcessamentoParaTeste(
                "extrato-beldelor-20260915.ret", "001", "manager"
            ), 
            ObterExtratoProcessamentoParaTeste(
                "extrato-itau-20260915.ret", "341", "manager"
            ), 
            ObterExtratoProcessamentoParaTeste(
                "extrato-bradesco-20260915.ret", "001", "manager"
            )
        );

        var esperado = ComIdPersistido(
            ObterExtratoProcessamento(
                "extrato-beldelor-20260915.ret", "001", "manager"
            )
        );
        // Line rows point to their header by id, so both ids are read from the database after the
        // headers are inserted.
        var idDoItau = ObterIdDoProcessamentoPelaDescricao("extrato-itau-20260915.ret");

        // The line table is emptied separately because InserirProcessamentos clears only the
        // header table.
        _banco.LimparTabela(TabelaExtratoProcessamentoLinha);
        _banco.Inserir(
            TabelaExtratoProcessamentoLinha,
            [
                DadosDeExtratoProcessamentoLinhaParaTeste.ObterExtratoProcessamentoLinhaParaTeste(
                    processamentoId: esperado.Id,
                    conta: "12345-6"
                ),
                DadosDeExtratoProcessamentoLinhaParaTeste.ObterExtratoProcessamentoLinhaParaTeste(
                    processamentoId: idDoItau,
                    conta: "98765-4"
                )
            ]
        );

        return esperado;
    }

    /// <summary>
    /// Returns the id of the row with this description. Every seed in this class uses distinct
    /// descriptions, so the lookup resolves to one row.
    /// </summary>
    private int ObterIdDoProcessamentoPelaDescricao(string descricao) =>
        _banco.ObterPor<ExtratoProcessamento>(x => x.Descricao == descricao).Id;

    /// <summary>
    /// Changes and returns the same object, setting its id to the one the database assigned to the
    /// row with the same description. That row must already be seeded.
    /// </summary>
    private ExtratoProcessamento ComIdPersistido(ExtratoProcessamento processamento)
    {
        processamento.Id = ObterIdDoProcessamentoPelaDescricao(processamento.Descricao);

        return processamento;
    }

    /// <summary>
    /// Top of the comparison chain: checks that the row exists and that the ids match, then hands
    /// off to the version that skips the id.
    /// </summary>
    private static void ValidarExtratoProcessamento(
        ExtratoProcessamento objetoEsperado,
        ExtratoProcessamento? objetoDoBanco
    )
    {
        // Assert
        Assert.NotNull(objetoDoBanco);
        Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);

        // Assert
        ValidarExtratoProcessamentoIgnorandoId(objetoEsperado, objetoDoBanco);
    }

    /// <summary>
    /// Compares the creation date, then delegates the remaining columns. It is used directly when
    /// the expected object has no id, as after Incluir.
    /// </summary>
    private static void ValidarExtratoProcessamentoIgnorandoId(
        ExtratoProcessamento objetoEsperado,
        ExtratoProcessamento? objetoDoBanco
    )
    {
        // Assert
        Assert.Equal(objetoEsperado.DataDeCriacao, objetoDoBanco.DataDeCriacao);

        // Assert
        ValidarExtratoProcessamentoIgnorandoIdEDataDeCriacao(objetoEsperado, objetoDoBanco);
    }

    /// <summary>
    /// Compares every remaining field, including the status in all three of its forms (Status,
    /// StatusEnum and StatusNome). It is used directly when the id and creation date are checked
    /// separately, as after AtualizarStatusEUsuario.
    /// </summary>
    private static void ValidarExtratoProcessamentoIgnorandoIdEDataDeCriacao(
        ExtratoProcessamento objetoEsperado,
        ExtratoProcessamento objetoDoBanco
    )
    {
        // Assert
        Assert.Equal(objetoEsperado.BancoCodigo, objetoDoBanco.BancoCodigo);
        Assert.Equal(objetoEsperado.DataExtrato, objetoDoBanco.DataExtrato);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.UsuarioProcesso, objetoDoBanco.UsuarioProcesso);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
        Assert.Equal(objetoEsperado.StatusNome, objetoDoBanco.StatusNome);
        Assert.Equal(objetoEsperado.ErroDeProcessamento, objetoDoBanco.ErroDeProcessamento);
        Assert.Equal(objetoEsperado.NrTentativaProcessamento, objetoDoBanco.NrTentativaProcessamento);
        Assert.Equal(objetoEsperado.DataArquivo, objetoDoBanco.DataArquivo);
        Assert.Equal(objetoEsperado.HashArquivo, objetoDoBanco.HashArquivo);
        Assert.Equal(objetoEsperado.SaldoInicial, objetoDoBanco.SaldoInicial);
        Assert.Equal(objetoEsperado.ConfiguracaoExtratoId, objetoDoBanco.ConfiguracaoExtratoId);
    }

    #endregion
}
