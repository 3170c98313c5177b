/*
 * Integration tests for the check-custody remittance repository, run against a real database. Read
 * tests call Preparar, which empties the table and loads the shared seed set, and then query
 * through the repository. Write tests call Limpar and seed their own row, either through the
 * repository or as raw column values. The helper `_banco` reads rows back so that each repository
 * write is checked against what was actually stored. The last three tests only compile the filter
 * classes' expressions and run them on in-memory objects, so they never touch the table.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

/// <summary>
/// Every test in this class truncates and reseeds one shared table, so these tests must stay in an
/// xUnit collection, which runs its tests one after another instead of in parallel.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioCustodiaDeChequeRemessa
{
    /// <summary>
    /// Raw table name used for truncating and for the dictionary inserts. It must match the table
    /// the repository maps to, or the seeded rows would be invisible to it.
    /// </summary>
    private const string Tabela = "IV_IB_CustodiaDeChequeRemessa";
    private const int ContratoIdParaFiltro = 10;
    /// <summary>
    /// The tests expect the seed data to contain no remittance for this contract.
    /// </summary>
    private const int ContratoIdSemRemessa = 999;
    private const string DescricaoRemessaProcessada = "custodia-002.rem";
    private const string DescricaoRemessaEmAberto = "custodia-001.rem";
    private readonly ITodasAsCustodiaDeChequeRemessa _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDoRepositorioCustodiaDeChequeRemessa(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsCustodiaDeChequeRemessa>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // The add-on database name is passed to every `_banco` call so that the raw seeding and
        // reads use that same database.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_remessas_pelo_contrato_e_status()
    {
        Preparar();
        var remessas = _repositorio.ObterPor(ContratoIdParaFiltro, CustodiaDeChequeRemessaStatusEnum.Processada);
        // Assert.Single fails on zero or several matches, so the seed must hold exactly one
        // processed remittance for contract 10.
        var remessa = Assert.Single(remessas);

        Assert.Equal(DescricaoRemessaProcessada, remessa.Descricao);
    }

    [Fact]
    public void Deve_obter_remessa_pelo_codigo()
    {
        Preparar();
        // The generated Codigo is not known ahead of time, so it is first read back by the
        // description.
        var remessa = _banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Descricao == DescricaoRemessaProcessada, _bancoDoAddon);

        var remessaObtida = _repositorio.ObterPor(remessa.Codigo);

        ValidarCamposDaRemessa(remessaObtida, remessa.Codigo);
    }

    [Fact]
    public void Deve_obter_remessas_pelo_contrato_status_e_data()
    {
        Preparar();
        // The repository is expected to match this calendar day even though the seeded row also
        // carries a time of day (see ValidarCamposDaRemessa).
        var remessas = _repositorio.ObterPor(
            ContratoIdParaFiltro,
            CustodiaDeChequeRemessaStatusEnum.Processada,
            new DateTime(2026, 8, 11));

        Assert.Single(remessas);
    }

    [Fact]
    public void Deve_combinar_filtros_e_ignorar_filtro_sem_expressao()
    {
        Preparar();
        var filtroPorContrato = new Mock<IFiltraCustodiaDeChequeRemessa>();
        filtroPorContrato.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.ContratoId == ContratoIdParaFiltro);
        var filtroPorStatus = new Mock<IFiltraCustodiaDeChequeRemessa>();
        filtroPorStatus.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.Status == (int)CustodiaDeChequeRemessaStatusEnum.Processada);
        // No setup, so the loose Moq mock returns null from ObterExpressaoParaFiltro. The
        // repository must skip a null expression instead of failing, while still applying the
        // other two filters together.
        var filtroVazio = new Mock<IFiltraCustodiaDeChequeRemessa>();

        var remessas = _repositorio.ObterPor(filtroVazio.Object, filtroPorContrato.Object, filtroPorStatus.Object);
        Assert.Single(remessas);
    }

    [Fact]
    public void Deve_verificar_que_existe_remessa_com_contrato()
    {
        Preparar();

        var existe = _repositorio.ExisteRemessaComContrato(ContratoIdParaFiltro);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_verificar_que_nao_existe_remessa_com_contrato_informado()
    {
        Preparar();

        var existe = _repositorio.ExisteRemessaComContrato(ContratoIdSemRemessa);

        Assert.False(existe);
    }

    [Fact]
    public void Deve_verificar_que_existe_arquivo_processado()
    {
        Preparar();

        // The file-name check needs both the description and a processed status. The next test
        // uses the same contract with the open remittance and expects false.
        var existe = _repositorio.ExisteArquivoProcessado(DescricaoRemessaProcessada, ContratoIdParaFiltro);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_verificar_que_nao_existe_arquivo_processado_para_remessa_em_aberto()
    {
        Preparar();

        var existe = _repositorio.ExisteArquivoProcessado(DescricaoRemessaEmAberto, ContratoIdParaFiltro);

        Assert.False(existe);
    }

    [Fact]
    public void Deve_incluir_remessa()
    {
        Limpar();
        // Limpar leaves the table empty, so the Codigo returned from Incluir is the only row to
        // read back.
        var remessa = DadosDeCustodiaDeChequeParaTeste.ObterRemessa("nova.rem", default, 30, CustodiaDeChequeRemessaStatusEnum.EmAberto, "manager", 1, "1234");

        var codigo = _repositorio.Incluir(remessa);
        var remessaPersistida = _banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Codigo == codigo, _bancoDoAddon);

        Assert.Equal(remessa.Descricao, remessaPersistida.Descricao);
        Assert.Equal(remessa.ContratoId, remessaPersistida.ContratoId);
        Assert.Equal(remessa.StatusEnum, remessaPersistida.StatusEnum);
    }

    [Fact]
    public void Deve_atualizar_remessa()
    {
        Limpar();
        var remessaParaTeste = DadosDeCustodiaDeChequeParaTeste.ObterRemessa("nova.rem", default, 30, CustodiaDeChequeRemessaStatusEnum.EmAberto, "manager", 1, "1234");
        // The row is seeded as raw column values, so Atualizar is tested apart from Incluir. The
        // dictionary has no Codigo, so the row is read back by description to learn its key.
        _banco.Inserir(Tabela, ObterDicionarioDaRemessa(remessaParaTeste), _bancoDoAddon);

        var salva = _banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Descricao == remessaParaTeste.Descricao, _bancoDoAddon);
        salva.Descricao = "atualizada.rem";
        _repositorio.Atualizar(salva);

        var remessaPersistida = _banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Codigo == salva.Codigo, _bancoDoAddon);
        Assert.Equal("atualizada.rem", remessaPersistida.Descricao);
    }

    [Fact]
    public void Deve_remover_remessa()
    {
        Limpar();
        var remessaParaTeste = DadosDeCustodiaDeChequeParaTeste.ObterRemessa("nova.rem", default, 30, CustodiaDeChequeRemessaStatusEnum.EmAberto, "manager", 1, "1234");
        _banco.Inserir(Tabela, ObterDicionarioDaRemessa(remessaParaTeste), _bancoDoAddon);

        var salva = _banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Descricao == remessaParaTeste.Descricao, _bancoDoAddon);
        _repositorio.Remover(salva);

        // After Remover, reading by the old Codigo must return null instead of throwing.
        Assert.Null(_banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Codigo == salva.Codigo, _bancoDoAddon));
    }

    [Fact]
    public void Deve_filtrar_remessa_por_contrato_e_status()
    {
        // This in-memory object is never saved, so this test needs no Preparar.
        var remessa = ObterRemessaParaFiltro();
        var filtroPorContrato = new FiltraCustodiaDeChequeRemessaPorContrato { ContratoId = ContratoIdParaFiltro };
        // The status filter must accept the object because Processada's integer value is one of
        // the listed ids.
        var filtroPorStatus = new FiltraCustodiaDeChequeRemessaPorStatus { StatusIds = [1, 2] };

        // The `!` relies on the filter returning a non-null expression when its criterion is set.
        var atendeContrato = filtroPorContrato.ObterExpressaoParaFiltro()!.Compile()(remessa);
        var atendeStatus = filtroPorStatus.ObterExpressaoParaFiltro()!.Compile()(remessa);

        Assert.True(atendeContrato);
        Assert.True(atendeStatus);
    }

    [Fact]
    public void Deve_filtrar_remessa_por_todos_os_intervalos_de_data()
    {
        var referencia = new DateTime(2026, 8, 10);
        var remessa = ObterRemessaParaFiltro();
        var filtro = new FiltraCustodiaDeChequeRemessaPorData
        {
            DataDeInicio = referencia.AddDays(-1),
            DataDeTermino = referencia.AddDays(1)
        };

        // The object's date equals the reference, so the range from one day before to one day
        // after contains it.
        Assert.True(filtro.ObterExpressaoParaFiltro()!.Compile()(remessa));

        // With only an end date the filter still builds an expression. The next case does the same
        // with only a start date.
        filtro.DataDeInicio = null;
        Assert.True(filtro.ObterExpressaoParaFiltro()!.Compile()(remessa));

        filtro.DataDeInicio = referencia.AddDays(-1);
        filtro.DataDeTermino = null;
        Assert.True(filtro.ObterExpressaoParaFiltro()!.Compile()(remessa));

        filtro.DataDeInicio = null;
        // With both bounds null the filter yields no expression at all. This is the null case the
        // combined repository query must ignore.
        Assert.Null(filtro.ObterExpressaoParaFiltro());
    }

    /// <summary>
    /// Only the fields read by the filters are set. The date equals the reference used in the
    /// date-range test.
    /// </summary>
    private static CustodiaDeChequeRemessa ObterRemessaParaFiltro() => new()
    {
        ContratoId = ContratoIdParaFiltro,
        Data = new DateTime(2026, 8, 10),
        Status = (int)CustodiaDeChequeRemessaStatusEnum.Processada
    };

    /// <summary>
    /// Truncates first so that repeated runs and earlier write tests cannot leave extra rows that
    /// would break the Single and Exists assertions.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        foreach (var remessa in DadosDeCustodiaDeChequeParaTeste.ObterRemessas())
            _banco.Inserir(Tabela, remessa, _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);

    /// <summary>
    /// Keys must match the table's column names. Codigo is left out, and the tests rely on the
    /// database to assign it.
    /// </summary>
    private static Dictionary<string, object?> ObterDicionarioDaRemessa(CustodiaDeChequeRemessa remessa) => new()
    {
        ["Descricao"] = remessa.Descricao,
        ["Data"] = remessa.Data,
        ["ContratoId"] = remessa.ContratoId,
        ["Status"] = remessa.Status,
        ["Usuario"] = remessa.Usuario,
        ["SequenciaRemessa"] = remessa.SequenciaRemessa,
        ["AgenciaEntrega"] = remessa.AgenciaEntrega
    };

    /// <summary>
    /// The expected values must mirror the seed row described as "custodia-002.rem". Status and
    /// StatusEnum are both checked so that the mapping between the integer column and the enum is
    /// covered.
    /// </summary>
    private static void ValidarCamposDaRemessa(CustodiaDeChequeRemessa remessa, int codigoEsperado)
    {
        Assert.Equal(codigoEsperado, remessa.Codigo);
        Assert.Equal(DescricaoRemessaProcessada, remessa.Descricao);
        Assert.Equal(new DateTime(2026, 8, 11, 14, 0, 0), remessa.Data);
        Assert.Equal(ContratoIdParaFiltro, remessa.ContratoId);
        Assert.Equal((int)CustodiaDeChequeRemessaStatusEnum.Processada, remessa.Status);
        Assert.Equal(CustodiaDeChequeRemessaStatusEnum.Processada, remessa.StatusEnum);
        Assert.Equal("manager", remessa.Usuario);
        Assert.Equal(2, remessa.SequenciaRemessa);
        Assert.Equal("1234", remessa.AgenciaEntrega);
    }
}
