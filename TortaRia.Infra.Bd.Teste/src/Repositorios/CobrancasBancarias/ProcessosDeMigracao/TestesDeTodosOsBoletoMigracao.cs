/*
 * Integration tests for the migrated-boleto repository against the addon database. The constructor
 * resolves the repository, a test database helper and the addon database name from the fixture's
 * service provider. Each test resets the table itself, either through Preparar or by clearing it,
 * then calls the repository and compares the result with rows read straight from the table through
 * the helper. Every test rewrites the same table, so the class sits in a shared xUnit collection,
 * and its tests do not run in parallel with the other classes in that collection.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao;

[CollectionAttribute("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletoMigracao
{
    private const string Tabela = "IV_IB_BoletoMigracao";
    private const int BoletoIdPrimeiroBoleto = 101;
    private const int BoletoIdSegundoBoleto = 102;
    private const int BoletoIdTerceiroBoleto = 103;
    /// <summary>
    /// Not among the ids seeded by Preparar, so a lookup for it must find nothing.
    /// </summary>
    private const int BoletoIdInexistente = 999;
    /// <summary>
    /// Distinct from the seeded ids, and the inclusion test also clears the table before inserting
    /// it.
    /// </summary>
    private const int BoletoIdParaInclusao = 104;
    private const int OrigemDoBoletoParaInclusao = 2;

    private readonly ITodosOsBoletoMigracao _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsBoletoMigracao(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletoMigracao>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }
    [Fact]
    public void Deve_obter_boletos_migrados_pelos_ids()
    {
        Preparar();

        // Asks for 101 and 103 only. Row 102 is also in the table, so a count of 2 shows that the
        // lookup filters by id.
        var boletosMigrados = _repositorio.ObterPor([BoletoIdPrimeiroBoleto, BoletoIdTerceiroBoleto]);

        Assert.Equal(2, boletosMigrados.Count);

        var boletoEsperado = _banco.ObterPor<BoletoMigracao>(x => x.BoletoId == BoletoIdPrimeiroBoleto, _bancoDoAddon);
        var outroBoletoEsperado = _banco.ObterPor<BoletoMigracao>(x => x.BoletoId == BoletoIdTerceiroBoleto, _bancoDoAddon);

        ValidarBoletoMigracao(
            boletoEsperado,
            boletosMigrados.Single(x => x.BoletoId == BoletoIdPrimeiroBoleto)
        );

        ValidarBoletoMigracao(
            outroBoletoEsperado,
            boletosMigrados.Single(x => x.BoletoId == BoletoIdTerceiroBoleto)
        );
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_boletos_nao_tiverem_sido_migrados()
    {
        Preparar();

        var boletosMigrados = _repositorio.ObterPor([BoletoIdInexistente]);

        Assert.Empty(boletosMigrados);
    }
    
    [Fact]
    public void Deve_incluir_boleto_migrado()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        
        var boletoParaIncluir = DadosDeBoletoMigracaoParaTeste.ObterBoletoMigracaoEntidade(
            boletoId: BoletoIdParaInclusao,
            origem: OrigemDoBoletoParaInclusao
        );
        
        _repositorio.Incluir(boletoParaIncluir);
        
        var boletoSalvo = _banco.ObterPor<BoletoMigracao>(
            x => x.BoletoId == BoletoIdParaInclusao,
            _bancoDoAddon
        );
        
        // The entity was built in memory rather than read back, so its Id is not compared with the
        // stored one.
        ValidarBoletoMigracao(boletoParaIncluir, boletoSalvo, validarId: false);
    }
    
    private void ValidarBoletoMigracao(
        BoletoMigracao esperado,
        BoletoMigracao doBanco,
        bool validarId = true
    )
    {
        if (validarId)
        {
            Assert.Equal(esperado.Id, doBanco.Id);
        }

        Assert.Equal(esperado.BoletoId, doBanco.BoletoId);
        Assert.Equal(esperado.Origem, doBanco.Origem);
        Assert.Equal(esperado.DataMigracao, doBanco.DataMigracao);
        Assert.Equal(esperado.Usuario, doBanco.Usuario);
    }
    
    /// <summary>
    /// Clearing before inserting means each test starts from the same three rows, whatever order
    /// the tests run in.
    /// </summary>
    private void Preparar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        _banco.Inserir(
            Tabela,
            DadosDeBoletoMigracaoParaTeste.ObterBoletosMigradosParaTeste(),
            _bancoDoAddon
        );
    }
}
