using System.Runtime.InteropServices;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Depositos;

[Collection("TestesMigracoesERepositorios")]
public partial class TestesTodosOsDepositoSap
{
    // Comprimento máximo do histórico (JournalRemarks) do depósito, de acordo com a versão do SAP.
    private const int LimiteDoHistoricoNoSap10 = 254;
    /// <summary>
    /// 254 applies to SAP 10 or later and 50 to earlier versions. The truncation tests slice the
    /// long remark with a range of exactly this length, so ObservacaoLongaDoDeposito needs at least
    /// 254 characters, or the slice throws before any assertion runs.
    /// </summary>
    private const int LimiteDoHistoricoNoSap9 = 50;

    // Chave do depósito criado no SAP, retornada pela inclusão.
    private const int AbsEntryDoDepositoCriado = 4242;

    // Valores sentinela usados para verificar que o repositório não altera a filial e os centros de custo.
    private const int ValorSentinelaDeFilial = -999;
    /// <summary>
    /// These values are written into the mock before Incluir and read back afterwards. They must
    /// differ from anything the repository would assign, such as branch 3 or CC001, or the "not
    /// assigned" tests could pass by coincidence.
    /// </summary>
    private const string ValorSentinelaDeCentroDeCusto = "NAO_ALTERADO";

    // Mensagem de erro simulada, lançada pela transação na inclusão.
    private const string MensagemDeErroSimuladaNaInclusao = "Falha simulada ao incluir deposito no SAP";

    // Valor de ambiente simulado (SAP 10 ou superior, ou não).
    private const bool EhSap10OuSuperior = true;
    /// <summary>
    /// These are named booleans that are passed to Returns on the version mock, so each test states
    /// which SAP version it simulates.
    /// </summary>
    private const bool EhAnteriorAoSap10 = false;

    // Ambiente de banco de dados simulado (HANA ou não).
    private const bool EhHana = true;
    /// <summary>
    /// CriarRepositorioParaObterPor takes this flag to choose the database type. The nolock tests
    /// show that calling it with no argument yields a non-HANA connection.
    /// </summary>
    private const bool NaoEhHana = false;

    // Trecho que só deve aparecer na consulta SQL quando o banco não for HANA.
    private const string TrechoDeNoLock = "WITH(nolock)";

    // Valores reutilizados nas baterias de testes de obter deposito.
    private const int DepositoIdDoPrimeiroRegistro = 10;
    /// <summary>
    /// These values go into every row built by ObterLinhaDoRecordset, and the read tests assert
    /// that they come back on the mapped deposit, for example Numero 100 and TransacaoId 55.
    /// </summary>
    private const int DepositoIdDoSegundoRegistro = 20;
    private const string TipoDoDepositoNoRecordset = "V";
    private const int NumeroDoDepositoNoRecordset = 100;
    private const int TransacaoIdDoDepositoNoRecordset = 55;

    // Mensagem de erro simulada, lançada pela transação no cancelamento.
    private const string MensagemDeErroSimuladaNoCancelamento = "Falha simulada ao cancelar deposito no SAP";

    // Acesso ao método estático privado de "TodosOsDepositoSap" que libera o objeto COM
    // (lida com "null" e com objetos não COM sem estourar).
    private const string NomeDoMetodoLiberarObjetoCom = "LiberarObjetoCom";

    // Tipo COM real usado para validar que o método privado libera um objeto COM de verdade.
    private const string ProgIdDoObjetoComDeTeste = "Scripting.FileSystemObject";

    // Propriedade usada apenas para provocar uma exceção após um objeto COM ter sido liberado.
    private const string PropriedadeDoObjetoComDeTeste = "Drives";

    /// <summary>
    /// These services come from the collection fixture and are handed unchanged to repositories
    /// that the tests build by hand.
    /// </summary>
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
    private readonly ITodosSboVersion _todosSboVersion;
    private readonly MapeamentoCache _mapeamentoCache;

    /// <summary>
    /// xUnit creates a new instance of this class for each test, so this constructor and
    /// RodarTodasMigracoes run before every test. The fixture itself is shared across the
    /// "TestesMigracoesERepositorios" collection.
    /// </summary>
    public TestesTodosOsDepositoSap(TesteFixture fixture)
    {
        var fabricaDeMigracoes = fixture.Provider
            .GetRequiredService<IFabricaDeMigracoes>();
        fabricaDeMigracoes.RodarTodasMigracoes();
        
        _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
        _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
        _tiposDeConexaoComBancoDeDados =
            fixture.Provider.GetRequiredService<ITiposDeConexaoComBancoDeDados>();
        // Tests later call Mock.Get on this service to change what EhSap10OuSuperior returns. That
        // only works if the fixture registers a Moq mock here. Otherwise Mock.Get throws.
        _todosSboVersion = fixture.Provider.GetRequiredService<ITodosSboVersion>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_deposito_via_codigo()
    {
        // The tuple holds the repository, the recordset mock, the list of SQL strings handed to
        // the recordset, and the transaction control mock.
        var (todosOsDepositos, recordset, sqlPassadoParaExecutar, controleDeTransacao) = 
            CriarRepositorioParaObterPor();

        // There is a single row with DepositoId 10. Every other column takes the fixed values from
        // ObterLinhaDoRecordset, which the assertions below repeat.
        var linhas = new List<Dictionary<string, object>>
        {
            //Id 10
            ObterLinhaDoRecordset(DepositoIdDoPrimeiroRegistro),
        };

        ConfigurarLinhasDoRecordset(recordset, linhas);
        
        var depositoObtido = todosOsDepositos.ObterPor(DepositoIdDoPrimeiroRegistro);

        Assert.NotNull(depositoObtido);
        Assert.Equal(DepositoIdDoPrimeiroRegistro, depositoObtido.DepositoId);
        Assert.Equal(TipoDoDepositoNoRecordset, depositoObtido.Tipo);
        Assert.Equal(NumeroDoDepositoNoRecordset, depositoObtido.Numero);
        Assert.Equal(DadosDeDepositoParaTeste.DataDoDeposito, depositoObtido.Data);
        Assert.Equal("1.01.01.01", depositoObtido.ContaContabilBanco);
        Assert.Equal("Deposito de cartao do dia", depositoObtido.Historico);
        Assert.Equal(TransacaoIdDoDepositoNoRecordset, depositoObtido.TransacaoId);
        
        // Single() also proves that exactly one query ran. The expected text uses a single space
        // after WHERE, unlike the list query.
        Assert.Contains($"WHERE \"DeposId\" = {DepositoIdDoPrimeiroRegistro}",
            sqlPassadoParaExecutar.Single());
        
        // The read happens inside a transaction that must be completed even though it only reads.
        controleDeTransacao.Verify(x => x.Complete());
    }
    
    [Fact]
    public void Deve_retornar_nulo_quando_deposito_nao_for_encontrado_pelo_codigo()
    {
        // With no rows in the recordset, ObterPor(int) must return null rather than throw or
        // return an empty deposit.
        var (todosOsDepositos, recordset, _, _) = CriarRepositorioParaObterPor();

        var linhas = new List<Dictionary<string, object>>();
        ConfigurarLinhasDoRecordset(recordset, linhas);

        var depositoObtido = todosOsDepositos.ObterPor(DepositoIdDoPrimeiroRegistro);

        Assert.Null(depositoObtido);
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_depositos_via_lista_de_codigos()
    {
        // The same recordset feeds two rows, with ids 10 and 20, to a single query.
        var (todosOsDepositos, recordset, sqlPassadoParaExecutar, _) = CriarRepositorioParaObterPor();

        var linhas = new List<Dictionary<string, object>>
        {
            //Id 10
            ObterLinhaDoRecordset(DepositoIdDoPrimeiroRegistro),
            //Id 20
            ObterLinhaDoRecordset(DepositoIdDoSegundoRegistro),
        };

        ConfigurarLinhasDoRecordset(recordset, linhas);

        var codigos = new List<int>
        {
            DepositoIdDoPrimeiroRegistro, 
            DepositoIdDoSegundoRegistro,
        };
        
        var depositos = todosOsDepositos.ObterPor(codigos);

        // Assert.Equal on sequences compares order as well as content, so the deposits must come
        // back as 10 then 20, matching the row order.
        Assert.Equal(codigos, depositos.Select(d => d.DepositoId));
        // The expected SQL has two spaces after WHERE and no space after the comma, as in IN
        // (10,20). A formatting change in the repository breaks this match even if the query means
        // the same thing.
        Assert.Contains($"WHERE  \"DeposId\" IN ({DepositoIdDoPrimeiroRegistro},{DepositoIdDoSegundoRegistro})", 
            sqlPassadoParaExecutar.Single());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_nenhum_deposito_for_encontrado_pelos_codigos()
    {
        var (todosOsDepositos, recordset, _, _) = CriarRepositorioParaObterPor();

        var linhas = new List<Dictionary<string, object>>();
        ConfigurarLinhasDoRecordset(recordset, linhas);

        // The collection expression builds a one-item list, so the list overload is used. An empty
        // recordset must give an empty result, not null.
        var depositos = todosOsDepositos.ObterPor([DepositoIdDoPrimeiroRegistro]);

        Assert.Empty(depositos);
    }

    [Fact]
    public void Deve_incluir_with_nolock_na_consulta_quando_nao_for_hana()
    {
        var (todosOsDepositos, recordset, sqlPassadoParaExecutar, _) = 
            CriarRepositorioParaObterPor();

        var linhas = new List<Dictionary<string, object>>();
        ConfigurarLinhasDoRecordset(recordset, linhas);

        todosOsDepositos.ObterPor(DepositoIdDoPrimeiroRegistro);

        // Single() again requires exactly one captured query. On a non-HANA connection,
        // WITH(nolock) must appear in that query.
        Assert.Contains(TrechoDeNoLock, sqlPassadoParaExecutar.Single());
    }

    [Fact]
    public void Nao_deve_incluir_with_nolock_na_consulta_quando_for_hana()
    {
        // Passing EhHana switches the simulated connection to HANA. The same read must then leave
        // out the nolock hint.
        var (todosOsDepositos, recordset, sqlPassadoParaExecutar, _) = 
            CriarRepositorioParaObterPor(EhHana);

        var linhas = new List<Dictionary<string, object>>();
        ConfigurarLinhasDoRecordset(recordset, linhas);

        todosOsDepositos.ObterPor(DepositoIdDoPrimeiroRegistro);

        Assert.DoesNotContain(TrechoDeNoLock, sqlPassadoParaExecutar.Single());
    }
    
    [Fact]
    public void Deve_definir_os_dados_basicos_do_deposito_no_sap()
    {
        var (todosOsDepositos, depositObject, depositsService, _) = 
            CriarRepositorioParaIncluir();

        // The tests read these arguments as branch 3, cost centres disabled and no remarks. Later
        // tests vary one argument at a time.
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        todosOsDepositos.Incluir(depositoSap);
        
        // A credit deposit into a bank account uses the same ledger account for the deposit and
        // the voucher. Commission is posted to a separate account, and the commission date is
        // separate from the deposit date.
        Assert.Equal(BoDepositTypeEnum.dtCredit, depositObject.Object.DepositType);
        Assert.Equal(BoDepositAccountTypeEnum.datBankAccount, depositObject.Object.DepositAccountType);
        Assert.Equal("1.01.01.01", depositObject.Object.DepositAccount);
        Assert.Equal("1.01.01.01", depositObject.Object.VoucherAccount);
        Assert.Equal("1.02.05.02.01", depositObject.Object.CommissionAccount);
        Assert.Equal(DadosDeDepositoParaTeste.DataDoDeposito, depositObject.Object.DepositDate);
        Assert.Equal(DadosDeDepositoParaTeste.DataDaComissaoDoDeposito, depositObject.Object.CommissionDate);
    }

    [Fact]
    public void Deve_cortar_o_historico_do_deposito_no_limite_do_sap_10()
    {
        // The setup replaces any earlier one on the shared version mock. Each test that depends on
        // the remarks limit therefore sets the version itself instead of inheriting one.
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false,
            DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito);

        todosOsDepositos.Incluir(depositoSap);
        
        // With SAP 10, the expected remark is the first 254 characters of the long text. A
        // repository that cut at any other length, or left the text whole, fails here.
        Assert.Equal(DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito[..LimiteDoHistoricoNoSap10], 
            depositObject.Object.JournalRemarks);
    }
    
    [Fact]
    public void Deve_cortar_o_historico_do_deposito_no_limite_do_sap_9()
    {
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhAnteriorAoSap10);
        
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false,
            DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito);

        todosOsDepositos.Incluir(depositoSap);
        
        // Before SAP 10 the same long text must be cut to its first 50 characters.
        Assert.Equal(DadosDeDepositoParaTeste.ObservacaoLongaDoDeposito[..LimiteDoHistoricoNoSap9], 
            depositObject.Object.JournalRemarks);
    }
    
    [Fact]
    public void Deve_manter_o_historico_quando_couber_no_limite_do_sap()
    {
        Mock.Get(_todosSboVersion).Setup(x => x.EhSap10OuSuperior()).Returns(EhSap10OuSuperior);
        
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false,
            "Deposito de cartao do dia");

        todosOsDepositos.Incluir(depositoSap);
        
        // "Deposito de cartao do dia" has 25 characters, which is below both 50 and 254, so it
        // must pass through unchanged.
        Assert.Equal("Deposito de cartao do dia", depositObject.Object.JournalRemarks);
    }
    
    [Fact]
    public void Deve_informar_a_filial_quando_o_deposito_tiver_filial()
    {
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        todosOsDepositos.Incluir(depositoSap);
        
        // Branch 3 from the test data must land in BPLID.
        Assert.Equal(3, depositObject.Object.BPLID);
    }

    [Fact]
    public void Nao_deve_informar_a_filial_quando_o_deposito_nao_tiver_filial()
    {
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        //Valor sentinela para garantir que, se o repositorio nao informa a filial, o valor permanece o que
        //estava no objeto retornado pelo deposito no SAP.
        depositObject.Object.BPLID = ValorSentinelaDeFilial;

        // A branch of 0 is treated as no branch, so BPLID must keep the sentinel value -999.
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(0, false, null);

        todosOsDepositos.Incluir(depositoSap);
        
        Assert.Equal(ValorSentinelaDeFilial, depositObject.Object.BPLID);
    }

    [Fact]
    public void Deve_informar_os_centros_de_custo_quando_habilitado()
    {
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, true, null);

        todosOsDepositos.Incluir(depositoSap);
        
        // With cost centres enabled, all five distribution rules are filled from the test data,
        // CC001 to CC005, each in its own slot.
        Assert.Equal("CC001", depositObject.Object.DistributionRule);
        Assert.Equal("CC002", depositObject.Object.DistributionRule2);
        Assert.Equal("CC003", depositObject.Object.DistributionRule3);
        Assert.Equal("CC004", depositObject.Object.DistributionRule4);
        Assert.Equal("CC005", depositObject.Object.DistributionRule5);
    }
    
    [Fact]
    public void Nao_deve_informar_os_centros_de_custo_quando_desabilitado()
    {
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();

        //Inicializa as propriedades com valores sentinela
        //Para garantir que, se o repositorio nao informa os centros de custo, os valores permanecem.
        depositObject.Object.DistributionRule = ValorSentinelaDeCentroDeCusto;
        depositObject.Object.DistributionRule2 = ValorSentinelaDeCentroDeCusto;
        depositObject.Object.DistributionRule3 = ValorSentinelaDeCentroDeCusto;
        depositObject.Object.DistributionRule4 = ValorSentinelaDeCentroDeCusto;
        depositObject.Object.DistributionRule5 = ValorSentinelaDeCentroDeCusto;
        
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        todosOsDepositos.Incluir(depositoSap);
        
        Assert.Equal(ValorSentinelaDeCentroDeCusto, depositObject.Object.DistributionRule);
        Assert.Equal(ValorSentinelaDeCentroDeCusto, depositObject.Object.DistributionRule2);
        Assert.Equal(ValorSentinelaDeCentroDeCusto, depositObject.Object.DistributionRule3);
        Assert.Equal(ValorSentinelaDeCentroDeCusto, depositObject.Object.DistributionRule4);
        Assert.Equal(ValorSentinelaDeCentroDeCusto, depositObject.Object.DistributionRule5);
    }

    [Fact]
    public void Deve_adicionar_uma_linha_de_credito_no_deposito_para_cada_comprovante_informado()
    {
        // Every CreditLine handed out by Add is collected here so that the order and the AbsId of
        // each line can be checked afterwards.
        var linhasAdicionadas = new List<CreditLine>();

        var linhasDeCredito = new Mock<CreditLines>();
        
        // Returns with a lambda runs on every Add call, so each line gets its own mock.
        // SetupAllProperties lets AbsId be written by the repository and read back by the
        // assertion.
        linhasDeCredito.Setup(x => x.Add()).Returns(() =>
        {
            var linha = new Mock<CreditLine>();
            linha.SetupAllProperties();
            linhasAdicionadas.Add(linha.Object);
            return linha.Object;
        });

        var (todosOsDepositos, _, _, _) = CriarRepositorioParaIncluir(linhasDeCredito);

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        // The receipts are taken from the same deposit object passed to Incluir, so the expected
        // ids and their order come from the input itself.
        var comprovantes = depositoSap.DepositoCartoes;
        todosOsDepositos.Incluir(depositoSap);
        
        //Cada comprovante gera uma linha de crédito, na ordem dos comprovantes.
        Assert.Equal(comprovantes.Select(c => c.ComprovanteId), linhasAdicionadas.Select(l => l.AbsId));
    }
    
    [Fact]
    public void Nao_deve_adicionar_linha_de_credito_quando_nao_houver_comprovante()
    {
        var linhasDeCredito = new Mock<CreditLines>();
        // A single shared line is enough here because Add must never be called.
        linhasDeCredito.Setup(x => x.Add()).Returns(new Mock<CreditLine>().Object);

        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir(linhasDeCredito);

        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoSemComprovantes(3);

        todosOsDepositos.Incluir(depositoSap);
        
        //Sem comprovantes não há linha de crédito alguma sendo adicionada.
        linhasDeCredito.Verify(x => x.Add(), Times.Never);
        // With no receipts, the total commission must be 0.
        Assert.Equal(0, depositObject.Object.Commission);
    }

    [Fact]
    public void Deve_calcular_a_comissao_total_arredondada_dos_comprovantes()
    {
        var (todosOsDepositos, depositObject, _, _) = CriarRepositorioParaIncluir();
        
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        todosOsDepositos.Incluir(depositoSap);
        
        // The decimal 12.63 is cast to double and compared for exact equality. The rounded total
        // set on Commission must therefore produce the same double value.
        Assert.Equal((double)ComissaoTotalArredondada, depositObject.Object.Commission);
    }

    [Fact]
    public void Deve_retornar_o_id_do_deposito_criado_no_sap_e_concluir_a_transacao()
    {
        var (todosOsDepositos, _, _, controleDeTransacao) = CriarRepositorioParaIncluir();
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        // Incluir returns the key of the deposit created by the mocked deposits service, which
        // must equal AbsEntryDoDepositoCriado, 4242.
        var idCriado = todosOsDepositos.Incluir(depositoSap);

        Assert.Equal(AbsEntryDoDepositoCriado, idCriado);
        controleDeTransacao.Verify(x => x.Complete());
    }
    
    [Fact]
    public void Nao_deve_estourar_ao_liberar_o_companyService_quando_a_transacao_falhar_antes_de_conecta_lo()
    {
        // Crie throws before any SAP object is obtained. This test checks that cleanup in the
        // repository does not raise a different exception over this one.
        var transacao = new Mock<IControleDeTransacao>();
        transacao.Setup(x => x.Crie()).Throws(new InvalidOperationException(MensagemDeErroSimuladaNaInclusao));

        // The repository is built by hand so that the failing transaction mock replaces the one
        // the helper would supply.
        var repositorio = new TodosOsDepositoSap(transacao.Object, _empresaDoSapConectada, _usuarioConectado,
            _tiposDeConexaoComBancoDeDados, _todosSboVersion, _mapeamentoCache);
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaIncluir(3, false, null);

        // Assert.Throws requires exactly InvalidOperationException, and the message check proves
        // it is the original exception and not one thrown during cleanup.
        var erroObtido = Assert.Throws<InvalidOperationException>(() => repositorio.Incluir(depositoSap));

        Assert.Equal(MensagemDeErroSimuladaNaInclusao, erroObtido.Message);
    }
    
    [Fact]
    public void Nao_deve_estourar_ao_liberar_o_companyService_quando_a_transacao_falhar_antes_de_conecta_lo_no_cancelamento()
    {
        var transacao = new Mock<IControleDeTransacao>();
        transacao.Setup(x => x.Crie()).Throws(new InvalidOperationException(MensagemDeErroSimuladaNoCancelamento));

        var repositorio = new TodosOsDepositoSap(transacao.Object, _empresaDoSapConectada, _usuarioConectado,
            _tiposDeConexaoComBancoDeDados, _todosSboVersion, _mapeamentoCache);
        // This is the same scenario as the previous test, but it runs through Cancelar with its
        // own message, so each path's cleanup is checked separately.
        var depositoSap = DadosDeDepositoParaTeste.ObterDepositoParaCancelar();

        var erroObtido = Assert.Throws<InvalidOperationException>(() => repositorio.Cancelar(depositoSap));

        Assert.Equal(MensagemDeErroSimuladaNoCancelamento, erroObtido.Message);
    }
    
    [Fact]
    public void LiberarObjetoCom_nao_deve_estourar_quando_o_objeto_for_nulo()
    {
        // The helper is private and static, so it is reached through reflection. A null MethodInfo
        // here would fail every test that uses it.
        var metodoLiberarObjetoCom = ObterMetodoLiberarObjetoCom();

        //Invocação é estática (primeiro argumento "null"), então basta passar "null" no array de argumentos.
        var erroObtido =
            Record.Exception(() => metodoLiberarObjetoCom.Invoke(null, [null]));

        // Record.Exception returns null when nothing is thrown. An exception inside the invoked
        // method would arrive wrapped in TargetInvocationException and fail this assertion.
        Assert.Null(erroObtido);
    }
    
    [Fact]
    public void LiberarObjetoCom_nao_deve_liberar_quando_o_objeto_nao_for_com()
    {
        // A plain object is not a COM wrapper. The helper must accept it and return without
        // throwing.
        object objetoQualquer = new();
        var metodoLiberarObjetoCom = ObterMetodoLiberarObjetoCom();

        var erroObtido =
            Record.Exception(() => metodoLiberarObjetoCom.Invoke(null, [objetoQualquer]));

        Assert.Null(erroObtido);
    }
    
    [Fact]
    public void LiberarObjetoCom_deve_liberar_um_objeto_com_real()
    {
        // GetTypeFromProgID returns null when the ProgID is not registered, and CreateInstance
        // then throws. This test therefore needs Windows with that COM class available.
        var tipoCom = Type.GetTypeFromProgID(ProgIdDoObjetoComDeTeste);
        var objetoCom = Activator.CreateInstance(tipoCom);
        var metodoLiberarObjetoCom = ObterMetodoLiberarObjetoCom();
        
        // The call runs on a live COM object, so after it the runtime wrapper must already be
        // released.
        metodoLiberarObjetoCom.Invoke(null, [objetoCom]);

        //Após a liberação, acessar uma propriedade do objeto COM estoura: isso garante que o objeto
        //foi realmente liberado, e não apenas tolerado pelo método.
        Assert.Throws<InvalidComObjectException>(() =>
            objetoCom.GetType().InvokeMember(PropriedadeDoObjetoComDeTeste, 
                System.Reflection.BindingFlags.GetProperty, null, objetoCom, null));
    }

    /// <summary>
    /// The lookup needs BindingFlags.Static and NonPublic because the helper is private and static.
    /// A rename or a change to instance method makes this return null.
    /// </summary>
    private static System.Reflection.MethodInfo ObterMetodoLiberarObjetoCom() =>
        typeof(TodosOsDepositoSap).GetMethod(NomeDoMetodoLiberarObjetoCom,
            System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
    
    /// <summary>
    /// Returns with a value hands back the same CreditLine object on every Add call, unlike the
    /// per-call factory in the credit-line test. That line has no property setups.
    /// </summary>
    private static Mock<CreditLines> CriarLinhasDeCreditoPadrao()
    {
        var linhasDeCredito = new Mock<CreditLines>();
        linhasDeCredito.Setup(x => x.Add()).Returns(new Mock<CreditLine>().Object);
        return linhasDeCredito;
    }

    /// <summary>
    /// The value must equal the total commission of the receipts in ObterDepositoParaIncluir after
    /// the repository's rounding. Changing that test data means updating this constant.
    /// </summary>
    private const decimal ComissaoTotalArredondada = 12.63m;

    //Linha padrão retornada pelo recordset simulado para a consulta de ObterPor: associa cada "Field.Name"
    //ao seu valor.
    private static Dictionary<string, object> ObterLinhaDoRecordset(int depositoId) => new()
    {
        ["DepositoId"] = depositoId,
        ["Tipo"] = TipoDoDepositoNoRecordset,
        ["Numero"] = NumeroDoDepositoNoRecordset,
        ["Data"] = DadosDeDepositoParaTeste.DataDoDeposito,
        ["ContaContabilBanco"] = "1.01.01.01",
        ["Historico"] = "Deposito de cartao do dia",
        ["TransacaoId"] = TransacaoIdDoDepositoNoRecordset,
    };
}
