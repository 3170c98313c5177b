/*
 * Integration tests for the bank-return repository resolved from the shared test fixture, run
 * against one real table in the add-on database. Each database test first resets the table through
 * Preparar (clear, then insert the seed rows) or Limpar (clear only), so it starts from known
 * rows. It then calls one repository method and reads the result back with the test database
 * helper to compare. The last two tests touch no database: they compile the filter classes'
 * expressions and run them against an object built in memory.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// Tests in one xUnit collection run one after another, not in parallel. This matters because every
/// test empties and refills the same table, so tests running at the same time would delete each
/// other's rows.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoCobranca
{
    private const string Tabela = "IV_IB_ReturnOfBank";
    /// <summary>
    /// Contract ids match rows in the seed data: contract 10 has two returns, contract 20 has one,
    /// and contract 30 is used only by the insert test.
    /// </summary>
    private const int ContratoComDoisRetornos = 10;
    private const int ContratoComUmRetorno = 20;
    private const int ContratoParaNovoRetorno = 30;
    private const string DescricaoDoRetornoEmAberto = "retorno-001.ret";
    private const string DescricaoDoRetornoValidado = "retorno-002.ret";
    /// <summary>
    /// Upper-case form of the seeded file name, used to show that the name lookup ignores case.
    /// </summary>
    private const string DescricaoDoRetornoDoContratoComUmRetornoEmMaiusculas = "RETORNO-001.RET";
    private const int AnoDoArquivoDoRetornoDoContratoComUmRetorno = 2025;
    private readonly ITodosOsRetornoCobranca _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Name of the add-on database, passed to every helper call so that reads, inserts and clears
    /// hit the same database as the repository.
    /// </summary>
    private readonly string _bancoDoAddon;
    
    public TestesDeTodosOsRetornoCobranca(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoCobranca>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }
    
    [Fact]
    public void Deve_obter_retorno_pelo_codigo()
    {
        Preparar();
        // The seeded row is read directly so the test knows its generated Codigo before asking the
        // repository for it.
        var objetoEsperado = _banco.ObterPor<RetornoCobranca>(x => x.Descricao == DescricaoDoRetornoEmAberto, _bancoDoAddon);
        var objetoDoBanco = _repositorio.ObterPor(objetoEsperado.Codigo);
        
        ValidarRetorno(objetoEsperado, objetoDoBanco);
    }
    
    [Fact]
    public void Deve_retornar_nulo_quando_codigo_nao_existir()
    {
        Preparar();
        
        var objetoDoBanco = _repositorio.ObterPor(999);
        
        Assert.Null(objetoDoBanco);
    }

    [Fact]
    public void Deve_obter_retorno_pelo_nome_e_ano_do_arquivo_sem_diferenciar_maiusculas()
    {
        Preparar();

        // Only the year of the date is meaningful here, so January 1 is used. The assertion that
        // the single match belongs to contract 20 relies on the seed data's year for that file.
        var retornos = _repositorio.ObterPor(DescricaoDoRetornoDoContratoComUmRetornoEmMaiusculas, new DateTime(AnoDoArquivoDoRetornoDoContratoComUmRetorno, 1, 1));

        var retorno = Assert.Single(retornos);
        Assert.Equal(ContratoComUmRetorno, retorno.ContratoId);
    }
    
    [Fact]
    public void Deve_obter_retorno_pelo_contrato_e_status()
    {
        Preparar();

        var retornos = _repositorio.ObterPor(ContratoComDoisRetornos, RetornoCobrancaStatusEnum.Validado);

        Assert.Single(retornos);
    }
    
    [Fact]
    public void Deve_obter_todos_do_contrato_quando_status_nao_for_informado()
    {
        Preparar();

        // With NaoVerificado, the repository returns both rows of contract 10 instead of filtering
        // by status, so the count is 2.
        var total = _repositorio.ObterPor(ContratoComDoisRetornos, RetornoCobrancaStatusEnum.NaoVerificado).Count;
        
        Assert.Equal(2, total);
    }

    [Fact]
    public void Deve_combinar_filtros_de_retorno()
    {
        Preparar();

        var contratoFiltro = new Mock<IFiltraRetornoCobranca>();
        // The mocked filters hand the repository plain lambdas, so the test checks how filters are
        // combined and not how any one filter is built.
        contratoFiltro.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.ContratoId == ContratoComDoisRetornos);

        var statusFiltro = new Mock<IFiltraRetornoCobranca>();
        statusFiltro.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.Status == 2);

        var retornos = _repositorio.ObterPor(contratoFiltro.Object, statusFiltro.Object);

        // Contract 10 alone gives two rows, and status 2 alone could match rows of other
        // contracts. Getting exactly the validated file shows both expressions must hold together.
        var retorno = Assert.Single(retornos);
        Assert.Equal(DescricaoDoRetornoValidado, retorno.Descricao);
    }

    [Fact]
    public void Deve_ignorar_filtro_sem_expressao()
    {
        Preparar();

        // A Moq mock with no Setup returns null from ObterExpressaoParaFiltro. The repository must
        // skip that filter rather than fail, leaving only the contract 20 filter, which yields one
        // row.
        var filtroSemExpressao = new Mock<IFiltraRetornoCobranca>();

        var contratoFiltro = new Mock<IFiltraRetornoCobranca>();
        contratoFiltro.Setup(x => x.ObterExpressaoParaFiltro()).Returns(x => x.ContratoId == ContratoComUmRetorno);

        var retornos = _repositorio.ObterPor(filtroSemExpressao.Object, contratoFiltro.Object);

        Assert.Single(retornos);
    }
    
    [Fact]
    public void Deve_verificar_se_existe_retorno_para_contrato_existente()
    {
        Preparar();
        
        var existe = _repositorio.ExisteRetornoComContrato(ContratoComDoisRetornos);
        
        Assert.True(existe);
    }

    [Fact]
    public void Deve_verificar_se_nao_existe_retorno_para_contrato_inexistente()
    {
        Preparar();
        
        var existe = _repositorio.ExisteRetornoComContrato(999);
        
        Assert.False(existe);
    }

    [Fact]
    public void Deve_incluir_retorno()
    {
        // Only Limpar runs, so the table is empty and looking up contract 30 can find nothing but
        // the newly inserted row.
        Limpar();

        var objetoDoBanco = DadosDeRetornoCobrancaParaTeste.ObterRetornoCobranca(1, ContratoParaNovoRetorno, "retorno-novo.ret");

        var id = _repositorio.Incluir(objetoDoBanco);

        // Incluir returns the generated key, which must be positive.
        Assert.True(id > 0);

        var objetoIncluido = _banco.ObterPor<RetornoCobranca>(x => x.ContratoId == ContratoParaNovoRetorno, _bancoDoAddon);
        ValidarRetorno(objetoDoBanco, objetoIncluido);
    }

    [Fact]
    public void Deve_atualizar_retorno()
    {
        Preparar();
        var objetoParaAtualizar = _banco.ObterPor<RetornoCobranca>(x => x.ContratoId == ContratoComUmRetorno, _bancoDoAddon);
        objetoParaAtualizar.Descricao = "retorno-atualizado.ret";

        _repositorio.Atualizar(objetoParaAtualizar);

        // The row is reloaded from the database rather than reusing the in-memory object, so the
        // comparison shows what was actually saved.
        var objetoAtualizado = _banco.ObterPor<RetornoCobranca>(x => x.ContratoId == ContratoComUmRetorno, _bancoDoAddon);
        ValidarRetorno(objetoParaAtualizar, objetoAtualizado);
    }

    [Fact]
    public void Deve_atualizar_somente_dados_do_processamento()
    {
        var dataProcesso = new DateTime(2026, 8, 14, 15, 0, 0);

        Preparar();
        var retorno = _banco.ObterPor<RetornoCobranca>(x => x.Descricao == DescricaoDoRetornoEmAberto, _bancoDoAddon);
        retorno.Status = 4;
        retorno.DataProcesso = dataProcesso;
        // The description is changed on purpose: AtualizarDados must save only the status and
        // processing date, and the last assertion shows the stored description is unchanged.
        retorno.Descricao = "não deve ser alterado";

        _repositorio.AtualizarDados(retorno);

        var retornoAtualizado = _banco.ObterPor<RetornoCobranca>(x => x.Codigo == retorno.Codigo, _bancoDoAddon);
        Assert.Equal(4, retornoAtualizado.Status);
        Assert.Equal(dataProcesso, retornoAtualizado.DataProcesso);
        Assert.Equal(DescricaoDoRetornoEmAberto, retornoAtualizado.Descricao);
    }
    
    [Fact]
    public void Deve_remover_retorno()
    {
        Preparar();
        var objetoParaRemover = _banco.ObterPor<RetornoCobranca>(x => x.ContratoId == ContratoComUmRetorno, _bancoDoAddon);

        _repositorio.Remover(objetoParaRemover);

        var objetoRemovido = _banco.ObterPor<RetornoCobranca>(x => x.ContratoId == ContratoComUmRetorno, _bancoDoAddon);
        // With its only row removed, contract 20 has nothing left, and the helper returns null.
        Assert.Null(objetoRemovido);
    }

    [Fact]
    public void Deve_filtrar_retorno_de_cobranca_por_contrato_e_status()
    {
        var filtroContrato = new FiltraRetornoCobrancaPorContrato {ContratoId = ContratoComDoisRetornos};
        var filtroStatus = new FiltraRetornoCobrancaPorStatus {StatuIds = [1]};
        // The object is built in memory only. The filters are checked by compiling their
        // expressions and running them on it, with no query.
        var objetoDoBanco = DadosDeRetornoCobrancaParaTeste.ObterRetornoCobranca(1, ContratoComDoisRetornos, "retorno-novo.ret", 15, Data);

        var expressaoDoFiltroDeContrato = filtroContrato.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);
        var expressaoDoFiltroDeStatus = filtroStatus.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(expressaoDoFiltroDeContrato);
        Assert.True(expressaoDoFiltroDeStatus);
    }

    [Fact]
    public void Deve_filtrar_retorno_de_cobranca_por_data()
    {
        var filtroData = new FiltraRetornoCobrancaPorData {DataDeInicio = Data.AddDays(-1), DataDeTermino = Data.AddDays(1)};
        var objetoDoBanco = DadosDeRetornoCobrancaParaTeste.ObterRetornoCobranca(1, ContratoComDoisRetornos, "retorno-novo.ret", 15, Data);
        
        // Data falls inside a window from one day before to one day after, so the filter matches.
        Assert.True(filtroData.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco));
        
        filtroData.DataDeInicio = null;
        // With only an end date, or in the next step only a start date, the filter still builds an
        // expression and still matches Data.
        Assert.True(filtroData.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco));
        
        filtroData.DataDeInicio = Data.AddDays(-1);
        filtroData.DataDeTermino = null;
        Assert.True(filtroData.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco));
        
        filtroData.DataDeInicio = null;
        // With neither date set, the filter returns no expression at all instead of one that
        // matches everything. The repository skips such filters, as the mock test above shows.
        Assert.Null(filtroData.ObterExpressaoParaFiltro());
    }
    
    private void ValidarRetorno(RetornoCobranca objetoEsperado, RetornoCobranca objetoDoBanco)
    {
        // Codigo is not compared, because an inserted object may not carry its generated key. The
        // reloaded row only has to have received a positive one.
        Assert.True(objetoDoBanco.Codigo > 0);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
        Assert.Equal(objetoEsperado.ContratoId, objetoDoBanco.ContratoId);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.DebitoDoBanco, objetoDoBanco.DebitoDoBanco);
        Assert.Equal(objetoEsperado.DefinirManual, objetoDoBanco.DefinirManual);
        Assert.Equal(objetoEsperado.DebitoDoBancoManual, objetoDoBanco.DebitoDoBancoManual);
        Assert.Equal(objetoEsperado.HabilitaCentroCusto, objetoDoBanco.HabilitaCentroCusto);
        Assert.Equal(objetoEsperado.CentroDeLucro, objetoDoBanco.CentroDeLucro);
        Assert.Equal(objetoEsperado.CentroDeLucro2, objetoDoBanco.CentroDeLucro2);
        Assert.Equal(objetoEsperado.CentroDeLucro3, objetoDoBanco.CentroDeLucro3);
        Assert.Equal(objetoEsperado.CentroDeLucro4, objetoDoBanco.CentroDeLucro4);
        Assert.Equal(objetoEsperado.CentroDeLucro5, objetoDoBanco.CentroDeLucro5);
        Assert.Equal(objetoEsperado.NaoContabilizarTarifaBanco, objetoDoBanco.NaoContabilizarTarifaBanco);
        Assert.Equal(objetoEsperado.NaoAdicionarLancamentoSemValor, objetoDoBanco.NaoAdicionarLancamentoSemValor);
        Assert.Equal(objetoEsperado.DataArquivo, objetoDoBanco.DataArquivo);
        Assert.Equal(objetoEsperado.ErroProcessamento, objetoDoBanco.ErroProcessamento);
        Assert.Equal(objetoEsperado.NrTentativaProcessamento, objetoDoBanco.NrTentativaProcessamento);
        Assert.Equal(objetoEsperado.UsuarioProcesso, objetoDoBanco.UsuarioProcesso);
        Assert.Equal(objetoEsperado.DataProcesso, objetoDoBanco.DataProcesso);
    }
    
    /// <summary>
    /// Clears first so that seed rows are not duplicated by earlier tests and changes from earlier
    /// tests do not remain.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoCobrancaParaTeste.ObterRetornosDeCobrancaParaTeste(), _bancoDoAddon);
    }
    
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);

    /// <summary>
    /// Fixed reference date shared by the two in-memory filter tests, kept constant so their
    /// date-window arithmetic gives the same result on every run.
    /// </summary>
    private static readonly DateTime Data = new DateTime(2026, 8, 10);
}
