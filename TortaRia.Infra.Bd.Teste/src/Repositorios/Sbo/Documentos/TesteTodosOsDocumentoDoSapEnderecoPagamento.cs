/*
 * Integration tests for the repository that reads payment addresses of SAP documents, run against
 * a real database. Each test clears the address tables PCH12 and/or RPC12, inserts rows built by
 * the test data helpers, and calls the repository with one id or a list of ids. The returned
 * addresses are compared field by field with the expected ones. The constructor runs every
 * migration before resolving services from the fixture's provider. One test reaches the private
 * query builder by reflection to check the unfiltered union of both tables.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

/// <summary>
/// xUnit does not run classes in the same collection in parallel, which matters because every test
/// clears and refills the same shared tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsDocumentoDoSapEnderecoPagamento
{
    private readonly ITodosOsDocumentoDoSapEnderecoPagamento _todosOsDocumentoDoSapEnderecoPagamento;

    /// <summary>
    /// Writes raw rows by table name, bypassing the repository, so each test controls exactly which
    /// rows exist.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Company database name from the connection configuration; it builds the local company and
    /// opens the connection in the reflection test.
    /// </summary>
    private readonly string _bancoDeDadosDaEmpresa;

    /// <summary>
    /// The tests pair this table with document type 18.
    /// </summary>
    private const string TabelaDeEnderecoDaNotaFiscalDeEntrada = "PCH12";

    /// <summary>
    /// The tests pair this table with document type 19.
    /// </summary>
    private const string TabelaDeEnderecoDaNotaDeCreditoDeCompra = "RPC12";

    /// <summary>
    /// One row is inserted into each of the two tables, so a query over both should return exactly
    /// 2.
    /// </summary>
    private const int QuantidadeDeEnderecosDosDoisTiposDeDocumento = 2;
    
    /// <summary>
    /// The parameter name the tests expect on the ArgumentNullException thrown for an empty id
    /// list.
    /// </summary>
    private const string NomeDoParametroDeOrigemDaConsulta = "source";
    
    /// <summary>
    /// Must match the name of a private instance method of the repository; if that method is
    /// renamed, GetMethod returns null and the reflection test fails at Invoke.
    /// </summary>
    private const string NomeDoMetodoQueMontaAQueryDeEndereco = "ObterQueryEnderecoDocumento";

    /// <summary>
    /// Needed because the private query builder takes an open connection as an argument instead of
    /// creating its own.
    /// </summary>
    private readonly IDataConnectionFactory _fabricaDeConexao;

    public TesteTodosOsDocumentoDoSapEnderecoPagamento(TesteFixture fixture)
    {
        var gerenciador = fixture.Provider.GetRequiredService<IFabricaDeMigracoes>();
        // xUnit builds a new instance per test, so migrations run before each test and the tables
        // exist before they are cleared.
        gerenciador.RodarTodasMigracoes();

        _todosOsDocumentoDoSapEnderecoPagamento = fixture.Provider.GetRequiredService<ITodosOsDocumentoDoSapEnderecoPagamento>()
                                           ?? throw new Exception("Serviço ITodosOsDocumentoDoSapEnderecoPagamento não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
        _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
    }

    [Fact]
    public void Deve_ser_possivel_obter_o_endereco_de_pagamento_pelo_id_do_documento()
    {
        // Arrange
        var enderecoEsperado = DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();

        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        // Clearing first leaves only the rows inserted below, whatever earlier tests left behind.
        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);

        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());

        // Linhas que não devem ser trazidas pelo filtro de WHERE
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDeOutroDocumento());

        // The pair (18, 100) must identify the row from
        // ObterColunasDoEnderecoDaNotaFiscalDeEntrada, since that is the address the test expects
        // back.
        var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100);

        // Act
        var resultado =
            _todosOsDocumentoDoSapEnderecoPagamento.ObterPor(empresaLocal, idDoDocumento);

        // Assert
        Assert.NotNull(resultado);

        // Compares every field, not only that a row was found.
        ValidarEnderecoPagamento(enderecoEsperado, resultado);
    }
    
    [Fact]
    public void Deve_devolver_nulo_ao_obter_o_endereco_de_pagamento_de_um_documento_inexistente()
    {
        // Arrange
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        // The table holds a row, so a null result shows the id filter found no match, not that the
        // table was empty.
        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);

        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());

        // 999 matches none of the inserted rows.
        var idDoDocumento = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 999);

        // Act
        var resultado =
            _todosOsDocumentoDoSapEnderecoPagamento.ObterPor(empresaLocal, idDoDocumento);

        // Assert
        Assert.Null(resultado);
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_apenas_os_enderecos_de_pagamento_dos_documentos_informados()
    {
        // Arrange
        var enderecoEsperado = DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();

        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);

        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());

        // Linhas que não devem ser trazidas pelo filtro de WHERE
        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDeOutroDocumento());

        // Only the first inserted row is requested; the other document's row in the same table
        // must be filtered out, which Assert.Single checks.
        var idDocumentoNotaFiscalDeEntrada = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100);
        
        var idsDocumento = new List<IdDoDocumento>()
        {
            idDocumentoNotaFiscalDeEntrada
        };

        // Act
        var resultado =
            _todosOsDocumentoDoSapEnderecoPagamento.ObterPor(empresaLocal, idsDocumento);

        // Assert
        Assert.Single(resultado);
        
        ValidarEnderecoPagamento(enderecoEsperado, resultado.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_os_enderecos_de_pagamento_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
    {
        // Arrange
        var enderecoDaNotaFiscalEsperado = DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();
        var enderecoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterEnderecoDaNotaDeCreditoDeCompraEsperado();

        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        // Both tables are cleared because the query unites them and leftovers in either would
        // change the count.
        _banco.LimparTabela(TabelaDeEnderecoDaNotaDeCreditoDeCompra);

        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());

        _banco.Inserir(TabelaDeEnderecoDaNotaDeCreditoDeCompra,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaDeCreditoDeCompra());

        var idDocumentoNotaFiscalDeEntrada = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100);
        // (19, 300) must identify the row inserted into RPC12.
        var idDocumentoNotaCreditoCompra = DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(19, 300);
        
        var idsDocumento = new List<IdDoDocumento>()
        {
            idDocumentoNotaFiscalDeEntrada,
            idDocumentoNotaCreditoCompra
        };
        
        
        // Act
        var resultado =
            _todosOsDocumentoDoSapEnderecoPagamento.ObterPor(empresaLocal, idsDocumento);

        // Assert
        Assert.Equal(QuantidadeDeEnderecosDosDoisTiposDeDocumento, resultado.Count);
        
        // Rows are matched by DocumentoId because the test assumes no order for the united
        // results.
        ValidarEnderecoPagamento(enderecoDaNotaFiscalEsperado, resultado.First(x => x.DocumentoId == enderecoDaNotaFiscalEsperado.DocumentoId));
        ValidarEnderecoPagamento(enderecoDaNotaDeCreditoEsperado, resultado.First(x => x.DocumentoId == enderecoDaNotaDeCreditoEsperado.DocumentoId));
    }
    
    [Fact]
    public void Deve_montar_a_query_com_todos_os_enderecos_de_pagamento_das_tabelas_informadas_quando_nao_ha_filtro()
    {
        // Arrange
        var enderecoDaNotaFiscalEsperado = DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterEnderecoDaNotaFiscalDeEntradaEsperado();
        var enderecoDaNotaDeCreditoEsperado = DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterEnderecoDaNotaDeCreditoDeCompraEsperado();

        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        _banco.LimparTabela(TabelaDeEnderecoDaNotaFiscalDeEntrada);
        _banco.LimparTabela(TabelaDeEnderecoDaNotaDeCreditoDeCompra);

        _banco.Inserir(TabelaDeEnderecoDaNotaFiscalDeEntrada,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaFiscalDeEntrada());

        _banco.Inserir(TabelaDeEnderecoDaNotaDeCreditoDeCompra,
            DadosDeDocumentoDoSapEnderecoPagamentoParaTeste.ObterColunasDoEnderecoDaNotaDeCreditoDeCompra());
        
        // Document types passed to the query builder; both 18 and 19 are given, and a row from
        // each table is expected back.
        var tipoDocumentos = new List<int>()
        {
            18,
            19
        };

        // A null filter means no WHERE condition, so every row of both tables should come back.
        Expression<Func<DocumentoDoSapEnderecoPagamento, bool>>? where = null;

        // Instance | NonPublic is required because GetMethod with no flags finds only public
        // members.
        var metodoQueMontaAQuery = typeof(TodosOsDocumentoDoSapEnderecoPagamento)
            .GetMethod(NomeDoMetodoQueMontaAQueryDeEndereco, BindingFlags.Instance | BindingFlags.NonPublic);

        // Disposed at the end of the test; ToList below runs the query while the connection is
        // still open.
        using var conexao = _fabricaDeConexao.Crie(_bancoDeDadosDaEmpresa);
        
        // Act
        var resultado =
            ((IQueryable<DocumentoDoSapEnderecoPagamento>)metodoQueMontaAQuery!.Invoke(
                _todosOsDocumentoDoSapEnderecoPagamento,
                new object?[] { empresaLocal, conexao, tipoDocumentos, where })!)
            .ToList();

        // Assert
        Assert.Equal(QuantidadeDeEnderecosDosDoisTiposDeDocumento, resultado.Count);
        
        ValidarEnderecoPagamento(enderecoDaNotaFiscalEsperado, resultado.First(x => x.DocumentoId == enderecoDaNotaFiscalEsperado.DocumentoId));
        ValidarEnderecoPagamento(enderecoDaNotaDeCreditoEsperado, resultado.First(x => x.DocumentoId == enderecoDaNotaDeCreditoEsperado.DocumentoId));
    }
    
        /// <summary>
        /// An empty id list is expected to fail with an exception, not return an empty result.
        /// </summary>
        [Fact]
    public void Deve_estourar_ao_obter_enderecos_de_pagamento_sem_informar_nenhum_id_de_documento()
    {
        // Arrange
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
        var idsDeDocumento = new List<IdDoDocumento>();

        // Act
        var excecao = Assert.Throws<ArgumentNullException>(() => _todosOsDocumentoDoSapEnderecoPagamento.ObterPor(empresaLocal, idsDeDocumento));

        // Assert
        Assert.Equal(NomeDoParametroDeOrigemDaConsulta, excecao.ParamName);
    }
    
    /// <summary>
    /// Compares each property separately instead of relying on the type's equality, so a failure
    /// names the field that differs.
    /// </summary>
    private void ValidarEnderecoPagamento(
        DocumentoDoSapEnderecoPagamento objetoEsperado,
        DocumentoDoSapEnderecoPagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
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
    }
}
