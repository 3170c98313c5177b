/*
 * Integration tests for the discount repository. Each test that reads data first empties the
 * discount table and inserts the three discount rows. It then queries by one code or by a list of
 * codes and compares the mapped objects field by field with domain objects built from the same
 * constants. Two tests instead point the query at the add-on database, which lacks the SAP tables,
 * and expect an exception whose message names the table. Being in the shared xUnit collection
 * keeps these tests from running in parallel with the other migration and repository tests.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Descontos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Descontos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsSboDesconto
{
    private readonly ITodosOsSboDesconto _todosOsSboDesconto;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDadosSemAsTabelasDoSap;
    private const string TabelaDesconto = "CDC1";
    /// <summary>
    /// The list query asks for the cash and thirty-day codes out of the three seeded discounts, so
    /// two rows come back.
    /// </summary>
    private const int QuantidadeDeDescontosDaConsultaPorLista = 2;

    public TesteTodosOsSboDesconto(TesteFixture fixture)
    {
        // Migrations run before any service is resolved, so the tables exist before a test seeds
        // them. xUnit builds a new instance for each test, so this runs before every test.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsSboDesconto = fixture.Provider.GetRequiredService<ITodosOsSboDesconto>() ??
            throw new Exception("Serviço ITodosOsSboDesconto não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Passing this database name as the second argument to ObterPor makes the repository query
        // a database without the SAP tables.
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_ser_possivel_obter_desconto_pelo_codigo()
    {
        SemearDescontos();
        var descontoEsperado = DadosDeSboDescontoParaTeste.ObterDescontoDeQuinzeDias();
        
        var descontosDoBanco = _todosOsSboDesconto.ObterPor(DadosDeSboDescontoParaTeste.CodigoDoDescontoDeQuinzeDias);

        // Assert.Single also fails if the code matched more than one row, which SemearDescontos
        // rules out by clearing the table first.
        Assert.Single(descontosDoBanco);
        ValidarSboDesconto(descontoEsperado, descontosDoBanco.First());
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_desconto_por_um_codigo_inexistente()
    {
        SemearDescontos();
        
        var descontosDoBanco = _todosOsSboDesconto.ObterPor(DadosDeSboDescontoParaTeste.CodigoDeDescontoInexistente);

        Assert.Empty(descontosDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_descontos_por_uma_lista_de_codigos()
    {
        SemearDescontos();
        var descontoAVistaEsperado = DadosDeSboDescontoParaTeste.ObterDescontoAVista();
        var descontoDeTrintaDiasEsperado = DadosDeSboDescontoParaTeste.ObterDescontoDeTrintaDias();
        
        var descontosDoBanco = _todosOsSboDesconto.ObterPor(
            [ DadosDeSboDescontoParaTeste.CodigoDoDescontoAVista, 
                DadosDeSboDescontoParaTeste.CodigoDoDescontoDeTrintaDias ]);

        Assert.Equal(QuantidadeDeDescontosDaConsultaPorLista, descontosDoBanco.Count);
        // Results are picked by code rather than by position, so the test does not depend on the
        // order the repository returns them.
        ValidarSboDesconto(descontoAVistaEsperado, 
            descontosDoBanco.First(desconto => desconto.Codigo == descontoAVistaEsperado.Codigo));
        ValidarSboDesconto(descontoDeTrintaDiasEsperado, 
            descontosDoBanco.First(desconto => desconto.Codigo == descontoDeTrintaDiasEsperado.Codigo));
    }

    [Fact]
    public void Deve_retornar_vazio_ao_obter_descontos_por_uma_lista_de_codigos_inexistentes()
    {
        SemearDescontos();
        
        var descontosDoBanco = _todosOsSboDesconto.ObterPor([ 
            DadosDeSboDescontoParaTeste.CodigoDeDescontoInexistente ]);

        Assert.Empty(descontosDoBanco);
    }

    [Fact]
    public void Deve_estourar_ao_obter_desconto_pelo_codigo_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        // ThrowsAny accepts any exception type, and only the message is checked, which must
        // contain CDC1. No seeding happens because the query targets the add-on database.
        var exception = Assert.ThrowsAny<Exception>(() => 
            _todosOsSboDesconto.ObterPor(DadosDeSboDescontoParaTeste.CodigoDoDescontoAVista, _bancoDeDadosSemAsTabelasDoSap));
        Assert.Contains(TabelaDesconto, exception.Message);
    }

    [Fact]
    public void Deve_estourar_ao_obter_descontos_por_lista_de_codigos_em_um_banco_de_dados_sem_as_tabelas_do_sap()
    {
        var exception = Assert.ThrowsAny<Exception>(() => 
            _todosOsSboDesconto.ObterPor(
                [ DadosDeSboDescontoParaTeste.CodigoDoDescontoAVista ], 
                _bancoDeDadosSemAsTabelasDoSap));
        Assert.Contains(TabelaDesconto, exception.Message);
    }

    /// <summary>
    /// Clearing first keeps rows from earlier tests from duplicating codes. All three records are
    /// then inserted in list order.
    /// </summary>
    private void SemearDescontos()
    {
        var registrosDosDescontos = DadosDeSboDescontoParaTeste.ObterDescontosParaTeste();
        _banco.LimparTabela(TabelaDesconto);
        _banco.Inserir(TabelaDesconto, registrosDosDescontos[0]);
        _banco.Inserir(TabelaDesconto, registrosDosDescontos[1]);
        _banco.Inserir(TabelaDesconto, registrosDosDescontos[2]);
    }

    private void ValidarSboDesconto(SboDesconto objetoEsperado, SboDesconto objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.NumeroDias, objetoDoBanco.NumeroDias);
        Assert.Equal(objetoEsperado.Percentual, objetoDoBanco.Percentual);
    }
}
