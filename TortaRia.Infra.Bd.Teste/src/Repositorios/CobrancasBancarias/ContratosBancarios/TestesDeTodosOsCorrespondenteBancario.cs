/*
 * Integration tests for the bank-correspondent repository against table IV_IB_CorrespondingBank in
 * the add-on database, reseeded before each test from DadosDeCorrespondenteBancarioParaTeste. The
 * assertions expect three seeded rows, of which a lookup for bank "001" returns that bank's row
 * together with the generic row whose BancoNumero is "0".
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsCorrespondenteBancario
{
    private const string Tabela = "IV_IB_CorrespondingBank";

    private readonly ITodosOsCorrespondenteBancario _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    private readonly string _bancoDoAddon;

    public TestesDeTodosOsCorrespondenteBancario(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsCorrespondenteBancario>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_todos_os_correspondentes()
    {
        InserirDados();

        var obtido = _repositorio.ObterTodos();

        Assert.Equal(3, obtido.Count);
    }

    [Fact]
    public void Deve_obter_correspondentes_do_banco_e_genericos()
    {
        InserirDados();

        var listaObtida = _repositorio.ObterPor("001");

        Assert.Equal(2, listaObtida.Count);

        // Assert.Single with a predicate fails when zero or several rows match, so this also
        // proves the generic row appears once.
        var registroGenerico = Assert.Single(listaObtida, x => x.BancoNumero == "0");

        Assert.True(registroGenerico.Id > 0);
        Assert.Equal("Generico", registroGenerico.Descricao);

        var registroBanco = Assert.Single(listaObtida, x => x.BancoNumero == "001");

        Assert.True(registroBanco.Id > 0);
        Assert.Equal("BeldeLor", registroBanco.Descricao);
    }

    private void InserirDados()
    {
        // Clearing first keeps the count in Deve_obter_todos_os_correspondentes at three whatever
        // earlier tests left in the table.
        _banco.LimparTabela(Tabela, _bancoDoAddon);

        foreach (var dados in DadosDeCorrespondenteBancarioParaTeste.ObterCorrespondentesParaTeste())
        {
            _banco.Inserir(Tabela, dados, _bancoDoAddon);
        }
    }
}
