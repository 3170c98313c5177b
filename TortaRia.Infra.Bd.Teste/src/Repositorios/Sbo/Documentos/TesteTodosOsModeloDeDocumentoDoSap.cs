/*
 * Integration tests for the repository of SAP document models, which reads the ONFM table. Each
 * test runs migrations, clears the table, inserts rows built by
 * DadosDeModeloDoDocumentoSapParaTeste and compares results field by field against that class's
 * expected objects. Tests that pass null as the database argument read back the rows seeded here.
 * Passing the add-on database name instead must throw an error naming ONFM. The listing test
 * checks filtering and ordering together: only models with a positive id come back, in ascending
 * order.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsModeloDeDocumentoDoSap
{
    private readonly ITodosOsModeloDeDocumentoDoSap _todosOsModeloDeDocumentoDoSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDadosSemAsTabelasDoSap;
    private const string TabelaDeModeloDeDocumento = "ONFM";
    /// <summary>
    /// The listing test inserts three rows and expects the positive-id filter to drop one of them.
    /// </summary>
    private const int QuantidadeDeModelosComModeloIdPositivo = 2;

    public TesteTodosOsModeloDeDocumentoDoSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsModeloDeDocumentoDoSap = fixture.Provider.GetRequiredService<ITodosOsModeloDeDocumentoDoSap>() ??
            throw new Exception("Serviço ITodosOsModeloDeDocumentoDoSap não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_ser_possivel_obter_o_modelo_de_documento_pelo_seu_id()
    {
        var modeloEsperado = DadosDeModeloDoDocumentoSapParaTeste.ObterNotaFiscalEletronicaEsperada();
        _banco.LimparTabela(TabelaDeModeloDeDocumento);
        _banco.Inserir(TabelaDeModeloDeDocumento, 
            DadosDeModeloDoDocumentoSapParaTeste.ObterColunasDaNotaFiscalEletronica());
        _banco.Inserir(TabelaDeModeloDeDocumento, 
            DadosDeModeloDoDocumentoSapParaTeste.ObterColunasDoConhecimentoDeTransporte());
        
        // The lookup by 3 must return the invoice row and not the transport row inserted alongside
        // it.
        var modeloDoBanco = 
            _todosOsModeloDeDocumentoDoSap.ObterPor(3, null);
        
        Assert.NotNull(modeloDoBanco);
        ValidarModeloDoDocumentoSap(modeloEsperado, modeloDoBanco);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_o_modelo_de_documento_por_um_id_inexistente()
    {
        _banco.LimparTabela(TabelaDeModeloDeDocumento);
        _banco.Inserir(TabelaDeModeloDeDocumento, 
            DadosDeModeloDoDocumentoSapParaTeste.ObterColunasDaNotaFiscalEletronica());
        
        // When no row has the id, the repository is expected to return null rather than throw.
        var modeloDoBanco = _todosOsModeloDeDocumentoDoSap.ObterPor(-1, null);
        
        Assert.Null(modeloDoBanco);
    }

    [Fact]
    public void Deve_estourar_ao_obter_o_modelo_de_documento_pelo_id_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        string bancoDeDadosInformado = _bancoDeDadosSemAsTabelasDoSap;
        
        // The exception is expected before any rows are touched, so this test does no seeding. Its
        // message must name ONFM.
        var exception = Assert.ThrowsAny<Exception>(() =>
            _todosOsModeloDeDocumentoDoSap.ObterPor(3, bancoDeDadosInformado));
        Assert.Contains(TabelaDeModeloDeDocumento, exception.Message);
    }

    [Fact]
    public void Deve_obter_todos_os_modelos_de_documento_com_id_positivo_ordenados_de_forma_crescente()
    {
        var modeloEsperadoDoPrimeiro = DadosDeModeloDoDocumentoSapParaTeste.ObterNotaFiscalEletronicaEsperada();
        var modeloEsperadoDoSegundo = DadosDeModeloDoDocumentoSapParaTeste.ObterConhecimentoDeTransporteEsperado();
        
        _banco.LimparTabela(TabelaDeModeloDeDocumento);
        // Rows are inserted out of order, with transport before invoice, so the assertions on
        // positions 0 and 1 show the repository sorts by id rather than keeping insertion order.
        _banco.Inserir(TabelaDeModeloDeDocumento, 
            DadosDeModeloDoDocumentoSapParaTeste.ObterColunasDoConhecimentoDeTransporte());
        _banco.Inserir(TabelaDeModeloDeDocumento, 
            DadosDeModeloDoDocumentoSapParaTeste.ObterColunasDaNotaFiscalEletronica());
        _banco.Inserir(TabelaDeModeloDeDocumento, 
            DadosDeModeloDoDocumentoSapParaTeste.ObterColunasDoModeloIgnoradoPeloFiltro());
        
        var modelosDoBanco = _todosOsModeloDeDocumentoDoSap.ObterTodosPor(null);
        
        // A count of two shows that the row from ObterColunasDoModeloIgnoradoPeloFiltro was
        // excluded.
        Assert.Equal(QuantidadeDeModelosComModeloIdPositivo, modelosDoBanco.Count);
        ValidarModeloDoDocumentoSap(modeloEsperadoDoPrimeiro, modelosDoBanco[0]);
        ValidarModeloDoDocumentoSap(modeloEsperadoDoSegundo, modelosDoBanco[1]);
    }

    [Fact]
    public void Deve_estourar_ao_obter_todos_os_modelos_de_documento_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        string bancoDeDadosInformado = _bancoDeDadosSemAsTabelasDoSap;
        
        var exception = Assert.ThrowsAny<Exception>(() => _todosOsModeloDeDocumentoDoSap.ObterTodosPor(bancoDeDadosInformado));
        Assert.Contains(TabelaDeModeloDeDocumento, exception.Message);
    }

    /// <summary>
    /// Compares all four mapped properties, so a column mapped to the wrong property fails here.
    /// </summary>
    private void ValidarModeloDoDocumentoSap(ModeloDoDocumentoSap objetoEsperado, ModeloDoDocumentoSap objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.ModeloId, objetoDoBanco.ModeloId);
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
    }
}
