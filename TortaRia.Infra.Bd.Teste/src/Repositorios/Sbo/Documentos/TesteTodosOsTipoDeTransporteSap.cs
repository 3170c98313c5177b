/*
 * Integration tests for the repository that lists SAP shipping types from the OSHP table. One test
 * clears the table, inserts two rows from DadosDeTipoDeTransporteSapParaTeste and checks that the
 * listing matches the expected objects by code and name. The other test queries the add-on
 * database, which lacks the SAP tables, and expects an exception naming OSHP. Migrations run in
 * the constructor, before each test, so the table exists before seeding.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTipoDeTransporteSap
{
    private readonly ITodosOsTipoDeTransporteSap _todosOsTipoDeTransporteSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDadosSemAsTabelasDoSap;
    private const string TabelaDeTipoDeTransporte = "OSHP";

    public TesteTodosOsTipoDeTransporteSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsTipoDeTransporteSap = fixture.Provider.GetRequiredService<ITodosOsTipoDeTransporteSap>() ??
            throw new Exception("Serviço ITodosOsTipoDeTransporteSap não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_tipos_de_transporte_do_banco_de_dados_da_empresa_logada()
    {
        var registrosDosTiposDeTransporte =
            DadosDeTipoDeTransporteSapParaTeste.ObterColunasDosTiposDeTransporteParaTeste();
        var tiposDeTransporteEsperados = DadosDeTipoDeTransporteSapParaTeste.ObterTiposDeTransporteEsperados();
        // Clearing before inserting means the count assertion sees only these two rows, whatever
        // earlier tests left behind.
        _banco.LimparTabela(TabelaDeTipoDeTransporte);
        _banco.Inserir(TabelaDeTipoDeTransporte, registrosDosTiposDeTransporte[0]);
        _banco.Inserir(TabelaDeTipoDeTransporte, registrosDosTiposDeTransporte[1]);
        
        var tiposDeTransporteDoBanco = _todosOsTipoDeTransporteSap.ObterTodosPor(null);

        // Compares against the expected list's size, so adding a record there also requires
        // inserting it above.
        Assert.Equal(tiposDeTransporteEsperados.Count, tiposDeTransporteDoBanco.Count);
        // Matching on Codigo 1 and 2 ignores result order, but it relies on expected entries 0 and
        // 1 carrying those codes.
        ValidarTipoDeTransporteSap(tiposDeTransporteEsperados[0],
            tiposDeTransporteDoBanco.First(x => x.Codigo == 1));
        ValidarTipoDeTransporteSap(tiposDeTransporteEsperados[1],
            tiposDeTransporteDoBanco.First(x => x.Codigo == 2));
    }

    [Fact]
    public void Deve_estourar_ao_obter_tipos_de_transporte_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        string bancoDeDadosInformado = _bancoDeDadosSemAsTabelasDoSap;
        
        // ThrowsAny accepts any exception type, and the message is checked only for the table
        // name.
        var exception = Assert.ThrowsAny<Exception>(() => _todosOsTipoDeTransporteSap.ObterTodosPor(bancoDeDadosInformado));
        Assert.Contains(TabelaDeTipoDeTransporte, exception.Message);
    }

    /// <summary>
    /// Only Codigo and Nome are compared.
    /// </summary>
    private void ValidarTipoDeTransporteSap(TipoDeTransporteSap objetoEsperado, TipoDeTransporteSap objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
    }
}
