/*
 * Integration tests for the boleto history repository, run against a real test database. Each test
 * resets the history table through the shared test database helper, then seeds rows or builds new
 * ones. It then calls the repository and checks the result, either through the repository itself
 * or by reading the table directly. Every helper call names the database taken from
 * IBancoDeDadosAddon. The last test only checks that the repository's LinqToDB mapping can be
 * built without throwing.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, which matters here because the tests
/// share and wipe the same tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletoDeCobrancaHistorico
{
    private const string Tabela = "IV_IB_BillOfExchangeHist";

    /// <summary>
    /// Both the seeded fixture and the inclusion test are expected to leave exactly two history
    /// rows under boleto 1, so changing either data set means updating these two constants.
    /// </summary>
    private const int BoletoIdComHistoricos = 1;
    private const int QuantidadeDeHistoricosDoBoleto = 2;

    private readonly ITodosOsBoletoDeCobrancaHistorico _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoAddon;

    public TestesDeTodosOsBoletoDeCobrancaHistorico(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletoDeCobrancaHistorico>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Only the database name is kept from the addon service, and every helper call below
        // passes it explicitly.
        _bancoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_historicos_do_boleto()
    {
        Preparar();

        var historicos = _repositorio.ObterTodosPor(BoletoIdComHistoricos);

        Assert.Equal(QuantidadeDeHistoricosDoBoleto, historicos.Count);
        Assert.All(historicos, x => Assert.Equal(BoletoIdComHistoricos, x.BoletoId));

        // Single throws if the seed holds zero or several rows with this message, so the lookup
        // also guards the shape of the fixture.
        var historicoGerado = historicos.Single(x => x.Mensagem == "Gerado");
        Assert.True(historicoGerado.Id > 0);
        Assert.Equal(1, historicoGerado.Status);
        Assert.Equal(StatusDeBoletoEnum.Gerado, historicoGerado.StatusEnum);
        Assert.Equal(3, historicoGerado.Situacao);
        Assert.Equal("manager", historicoGerado.Usuario);
        Assert.Equal(new DateTime(2026, 8, 10), historicoGerado.Data);
        Assert.Equal(10, historicoGerado.TemplateId);
        Assert.False(historicoGerado.ErroEnvioEmailTemplate);
        Assert.Equal("Observação gerado", historicoGerado.Obervacao);
        Assert.Equal(13, historicoGerado.TipoDocumento);
        Assert.Equal(10, historicoGerado.DocContasReceber);
        Assert.Equal(1, historicoGerado.EmpresaId);
        Assert.Equal(new DateTime(2026, 8, 10), historicoGerado.DataDeEnvio);
        Assert.Equal(1, historicoGerado.TipoDeAmbiente);
        // The generated row is expected to hold empty strings, not nulls, in the bank and API text
        // columns, while the remessa row below holds real values.
        Assert.Equal("", historicoGerado.OcorrenciaBanco);
        Assert.Equal("", historicoGerado.JsonEnviadoNaApi);
        Assert.Equal("", historicoGerado.JsonRetornoApi);

        var historicoRemessa = historicos.Single(x => x.Mensagem == "Remessa");
        Assert.True(historicoRemessa.ErroEnvioEmailTemplate);
        Assert.Equal("Observação remessa", historicoRemessa.Obervacao);
        Assert.Equal("Falha no envio", historicoRemessa.OcorrenciaBanco);
        Assert.Equal("{}", historicoRemessa.JsonEnviadoNaApi);
        Assert.Equal("{}", historicoRemessa.JsonRetornoApi);
    }

    [Fact]
    public void Deve_incluir_historicos()
    {
        // The table is only cleared here, not seeded, so the two rows counted afterwards can come
        // only from Incluir.
        Limpar();
        List<BoletoDeCobrancaHistorico> historicos =
        [
            DadosDeBoletosDeCobrancaParaTeste.ObterHistorico(0, 1, 1, 3, "Criado", null, "manager", new DateTime(2026, 8, 14)),
            DadosDeBoletosDeCobrancaParaTeste.ObterHistorico(0, 1, 2, 3, "Enviado", null, "manager", new DateTime(2026, 8, 15))
        ];

        _repositorio.Incluir(historicos);

        var resultado = _banco.ObterTodos<BoletoDeCobrancaHistorico>(_bancoAddon)
            .Where(x => x.BoletoId == BoletoIdComHistoricos)
            .ToList();

        Assert.Equal(QuantidadeDeHistoricosDoBoleto, resultado.Count);
    }

    [Fact]
    public void Deve_remover_historicos()
    {
        Preparar();
        var historicos = _banco.ObterTodos<BoletoDeCobrancaHistorico>(_bancoAddon)
            .Where(x => x.BoletoId == BoletoIdComHistoricos)
            .ToList();

        _repositorio.Remover(historicos);

        var resultado = _banco.ObterTodos<BoletoDeCobrancaHistorico>(_bancoAddon)
            .Where(x => x.BoletoId == BoletoIdComHistoricos);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_mapear_estrutura_do_historico_do_boleto()
    {
        // A new, empty MappingSchema is used, so the check covers only what MapearEstrutura itself
        // configures.
        var mapeamento = new FluentMappingBuilder(new MappingSchema());

        // The cast sits inside the lambda, so if DI supplies a different implementation, the
        // InvalidCastException is recorded and the null assertion fails.
        var exceptionDeMapeamento = Record.Exception(()
            => ((TodosOsBoletoDeCobrancaHistorico)_repositorio).MapearEstrutura(mapeamento));

        Assert.Null(exceptionDeMapeamento);
    }

    /// <summary>
    /// Leaves the table holding exactly the fixture histories, whatever earlier tests wrote.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterHistoricos(), _bancoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoAddon);
}
