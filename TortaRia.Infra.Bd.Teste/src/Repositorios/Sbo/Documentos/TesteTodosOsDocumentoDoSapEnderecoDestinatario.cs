/*
 * Integration tests for the repository that reads the recipient address of purchase documents, run
 * against a real database. The constructor runs every migration, then resolves the repository
 * (both as interface and as concrete class), a test database helper, a connection factory and the
 * company database name from the fixture's service provider. Each test clears the address tables
 * it reads, inserts known rows, calls ObterPor or ObterQueryEnderecoDocumento, and checks the
 * result field by field through ValidarEnderecoDestinatario. The xUnit collection attribute places
 * this class with the other migration and repository tests, so those classes do not run in
 * parallel with it.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;

using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;

using Microsoft.Extensions.DependencyInjection;

using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsDocumentoDoSapEnderecoDestinatario
{
    /// <summary>
    /// Repository as seen by callers, used by the ObterPor tests.
    /// </summary>
    private readonly ITodosOsDocumentoDoSapEnderecoDestinatario _todosOsDocumentoDoSapEnderecoDestinatario;
    /// <summary>
    /// Same repository resolved as its concrete type, through which the query-building test calls
    /// ObterQueryEnderecoDocumento.
    /// </summary>
    private readonly TodosOsDocumentoDoSapEnderecoDestinatario _todosOsDocumentoDoSapEnderecoDestinatarioConcreto;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IDataConnectionFactory _fabricaDeConexao;
    /// <summary>
    /// Company database name, used both to build the EmpresaLocal passed to the repository and to
    /// open the connection in the query test.
    /// </summary>
    private readonly string _bancoDeDadosDaEmpresa;

    /// <summary>
    /// Tables are cleared and filled by name through the test database helper, so these must match
    /// the real table names.
    /// </summary>
    private const string TabelaDeEnderecoDaNotaFiscalDeEntrada = "PCH12";
    private const string TabelaDeEnderecoDaNotaDeCreditoDeCompra = "RPC12";
    /// <summary>
    /// Expected row count when one document of each type is inserted, one row per table.
    /// </summary>
    private const int QuantidadeDeEnderecosDosDoisTiposDeDocumento = 2;
    /// <summary>
    /// Expected ParamName of the exception raised when the id list is empty; the test checks only
    /// this name, not which call inside the repository throws it.
    /// </summary>
    private const string NomeDoParametroDeOrigemDaConsulta = "source";

    public TesteTodosOsDocumentoDoSapEnderecoDestinatario(TesteFixture fixture)
    {
        // xUnit builds a new instance of this class for each test, so the migrations run before
        // every test and the address tables exist before any test clears or fills them.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsDocumentoDoSapEnderecoDestinatario = fixture.Provider.GetRequiredService<ITodosOsDocumentoDoSapEnderecoDestinatario>()
            ?? throw new Exception("Serviço ITodosOsDocumentoDoSapEnderecoDestinatario não encontrados");

        _todosOsDocumentoDoSapEnderecoDestinatarioConcreto = fixture.Provider.GetRequiredService<TodosOsDocumentoDoSapEnderecoDestinatario>()
            ?? throw new Exception("Serviço TodosOsDocumentoDoSapEnderecoDestinatario não encontrados");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
        _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
    }

    #region [ Testes - ObterPor(): ObterPor(EmpresaLocal, IdDoDocumento) ]

    [Fact]
    public void Deve_ser_possivel_obter_o_endereco_do_destinatario_pelo_id_do_documento()
    {
        var enderecoEsperado = DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        // Clearing first removes rows left by earlier tests, so the lookup can match only the rows
        // inserted below.
        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());
        // A second row belonging to a different document makes sure ObterPor filters by id instead
        // of returning whatever row is in the table.
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDeOutroDocumento());

        // The id built from 18 and 100 is expected to match the row inserted by
        // ObterColunasDoEnderecoDaNotaFiscalDeEntrada, as the expected object above describes.
        var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100);
        var enderecoDoDestinatario = _todosOsDocumentoDoSapEnderecoDestinatario.ObterPor(empresaLocal, idDoDocumento);

        Assert.NotNull(enderecoDoDestinatario);
        ValidarEnderecoDestinatario(enderecoEsperado, enderecoDoDestinatario);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_o_endereco_do_destinatario_de_um_documento_inexistente()
    {
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());

        // No inserted row carries number 999, so the repository must return null rather than throw
        // or return the row that does exist.
        var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 999);
        var enderecoDoDestinatario = _todosOsDocumentoDoSapEnderecoDestinatario.ObterPor(empresaLocal, idDoDocumento);

        Assert.Null(enderecoDoDestinatario);
    }

    #endregion [ Testes - ObterPor(): ObterPor(EmpresaLocal, IdDoDocumento) ]

    #region [ Testes - ObterPor(): ObterPor(EmpresaLocal, List<IdDoDocumento>) ]

    [Fact]
    public void Deve_ser_possivel_obter_apenas_os_enderecos_do_destinatario_dos_documentos_informados()
    {
        var enderecoEsperado = DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDeOutroDocumento());

        // Only one of the two inserted documents is requested, so Assert.Single proves that rows
        // of other documents are filtered out.
        var idsDeDocumento = new List<IdDoDocumento>
        {
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100),
        };

        var enderecosDoDestinatario = _todosOsDocumentoDoSapEnderecoDestinatario.ObterPor(empresaLocal, idsDeDocumento);

        Assert.Single(enderecosDoDestinatario);
        ValidarEnderecoDestinatario(enderecoEsperado, enderecosDoDestinatario.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_os_enderecos_do_destinatario_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
    {
        var enderecoDaNotaFiscalEsperado = DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();
        var enderecoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterEnderecoDaNotaDeCreditoDeCompraEsperado();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        // Both tables are cleared because this overload combines the rows of the two tables in one
        // result.
        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        _banco.LimparTabela(TabelaDeEnderecoDaNotaDeCreditoDeCompra);
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());
        _banco.Inserir(TabelaDeEnderecoDaNotaDeCreditoDeCompra, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaDeCreditoDeCompra());

        // One id for each document type, each matching the row inserted into its own table above.
        var idsDeDocumento = new List<IdDoDocumento>
        {
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100),
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(19, 300),
        };

        var enderecosDoDestinatario = _todosOsDocumentoDoSapEnderecoDestinatario.ObterPor(empresaLocal, idsDeDocumento);

        // A count of two shows that rows came from both tables, with none dropped or duplicated by
        // the union.
        Assert.Equal(QuantidadeDeEnderecosDosDoisTiposDeDocumento, enderecosDoDestinatario.Count);
        // The union gives no ordering guarantee, so each expected address is looked up by
        // DocumentoId instead of by position.
        ValidarEnderecoDestinatario(enderecoDaNotaFiscalEsperado, enderecosDoDestinatario.First(x => x.DocumentoId == enderecoDaNotaFiscalEsperado.DocumentoId));
        ValidarEnderecoDestinatario(enderecoDaNotaDeCreditoEsperado, enderecosDoDestinatario.First(x => x.DocumentoId == enderecoDaNotaDeCreditoEsperado.DocumentoId));
    }

    [Fact]
    public void Deve_estourar_ao_obter_enderecos_do_destinatario_sem_informar_nenhum_id_de_documento()
    {
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
        // An empty list, not null, is passed; the repository is expected to reject it with
        // ArgumentNullException rather than return an empty result.
        var idsDeDocumento = new List<IdDoDocumento>();

        var excecao = Assert.Throws<ArgumentNullException>(() => _todosOsDocumentoDoSapEnderecoDestinatario.ObterPor(empresaLocal, idsDeDocumento));
        Assert.Equal(NomeDoParametroDeOrigemDaConsulta, excecao.ParamName);
    }

    #endregion [ Testes - ObterPor(): ObterPor(EmpresaLocal, List<IdDoDocumento>) ]

    #region [ Testes - ObterQueryEnderecoDocumento() ]

    [Fact]
    public void Deve_montar_a_query_com_todos_os_enderecos_das_tabelas_informadas_quando_nao_ha_filtro()
    {
        var enderecoDaNotaFiscalEsperado = DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();
        var enderecoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterEnderecoDaNotaDeCreditoDeCompraEsperado();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        _banco.LimparTabela(TabelaDeEnderecoDaNotaDeCreditoDeCompra);
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());
        _banco.Inserir(TabelaDeEnderecoDaNotaDeCreditoDeCompra, DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste.ObterColunasDoEnderecoDaNotaDeCreditoDeCompra());

        // The list of document types decides which address tables are included in the query; no
        // document ids are given, so every row of both tables should come back.
        var tiposDeDocumento = new List<int> { 18, 19 };

        // The test opens and disposes the connection itself, and the query is turned into a list
        // with ToList inside this using scope, while the connection is still open.
        using var connection = _fabricaDeConexao.Crie(_bancoDeDadosDaEmpresa);
        var queryDeEnderecosDoDestinatario = _todosOsDocumentoDoSapEnderecoDestinatarioConcreto.ObterQueryEnderecoDocumento(empresaLocal, connection, tiposDeDocumento);

        var enderecosDoDestinatario = queryDeEnderecosDoDestinatario.ToList();

        // Two rows were inserted, one in each table, so a count of two means both tables were read
        // and nothing was filtered.
        Assert.Equal(QuantidadeDeEnderecosDosDoisTiposDeDocumento, enderecosDoDestinatario.Count);
        ValidarEnderecoDestinatario(enderecoDaNotaFiscalEsperado, enderecosDoDestinatario.First(x => x.DocumentoId == enderecoDaNotaFiscalEsperado.DocumentoId));
        ValidarEnderecoDestinatario(enderecoDaNotaDeCreditoEsperado, enderecosDoDestinatario.First(x => x.DocumentoId == enderecoDaNotaDeCreditoEsperado.DocumentoId));
    }

    #endregion [ Testes - ObterQueryEnderecoDocumento() ]

    #region [ Métodos Auxiliares ]

    /// <summary>
    /// Compares every mapped field one by one, so a failing test names the exact column that was
    /// read or mapped wrongly; the objects are never compared as a whole.
    /// </summary>
    private void ValidarEnderecoDestinatario(DocumentoDoSapEnderecoDestinatario objetoEsperado, DocumentoDoSapEnderecoDestinatario objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        // Both Cnpj and Cpf are compared, so the fixture's choice of which one is filled, and the
        // other's empty or null value, must both survive the round trip.
        Assert.Equal(objetoEsperado.Cnpj, objetoDoBanco.Cnpj);
        Assert.Equal(objetoEsperado.Cpf, objetoDoBanco.Cpf);
        Assert.Equal(objetoEsperado.TipoEndereco, objetoDoBanco.TipoEndereco);
        Assert.Equal(objetoEsperado.Logradouro, objetoDoBanco.Logradouro);
        Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
        Assert.Equal(objetoEsperado.Bairro, objetoDoBanco.Bairro);
        Assert.Equal(objetoEsperado.Complemento, objetoDoBanco.Complemento);
        Assert.Equal(objetoEsperado.CodMunicipio, objetoDoBanco.CodMunicipio);
        Assert.Equal(objetoEsperado.Municipio, objetoDoBanco.Municipio);
        Assert.Equal(objetoEsperado.Cep, objetoDoBanco.Cep);
        Assert.Equal(objetoEsperado.Estado, objetoDoBanco.Estado);
        Assert.Equal(objetoEsperado.Pais, objetoDoBanco.Pais);
        // The billing-address state and municipality codes are checked apart from Estado and
        // CodMunicipio, so these columns must be mapped on their own.
        Assert.Equal(objetoEsperado.CodEstadoEnderecoCobranca, objetoDoBanco.CodEstadoEnderecoCobranca);
        Assert.Equal(objetoEsperado.CodMunicipioEnderecoCobranca, objetoDoBanco.CodMunicipioEnderecoCobranca);
    }

    #endregion [ Métodos Auxiliares ]
}
