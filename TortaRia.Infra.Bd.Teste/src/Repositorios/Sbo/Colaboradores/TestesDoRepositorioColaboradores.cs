using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.Colaboradores;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Colaboradores;

[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioColaboradores
{
    private readonly ITodosOsColaborador _todosOsColaborador;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// OHEM must stay empty or seeded by each test; the table has no migration run here, so it must
    /// already exist from another class in this collection.
    /// </summary>
    private const string TabelaColaboradores = "OHEM";

    public TestesDoRepositorioColaboradores(TesteFixture fixture)
    {
        _todosOsColaborador = fixture.Provider.GetRequiredService<ITodosOsColaborador>()
            ?? throw new Exception("Serviço ITodosOsColaborador não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_colaborador_pelo_codigo_do_usuario()
    {
        // Arrange: Semear banco de dados com colaboradores
        var colaboradoresParaTeste = DadosDeColaboradorParaTeste.ObterColaboradoresParaTeste();
        // The first row is the target and the second stays in the table, so a lookup that ignored
        // the userId could return the wrong person.
        var colaboradorParaTeste = colaboradoresParaTeste.First();

        _banco.LimparTabela(TabelaColaboradores);
        _banco.Inserir(TabelaColaboradores, colaboradoresParaTeste);

        // Act: Obter colaborador pelo código do usuário
        var colaboradorEncontrado = _todosOsColaborador.ObterPor((int)colaboradorParaTeste["userId"]);

        // Assert
        Assert.NotNull(colaboradorEncontrado);
        // Checks the names as well as the userId, so the test catches a lookup that hits the right
        // row but maps the columns wrong.
        Assert.Equal((int)colaboradorParaTeste["userId"], colaboradorEncontrado.UsuarioCodigo);
        Assert.Equal((string)colaboradorParaTeste["firstName"], colaboradorEncontrado.PrimeiroNome);
        Assert.Equal((string)colaboradorParaTeste["lastName"], colaboradorEncontrado.Sobrenome);
    }

    [Fact]
    public void Nao_deve_retornar_colaborador_quando_codigo_do_usuario_nao_existe()
    {
        // Arrange: Garantir que o código de usuário não existe no banco de dados
        _banco.LimparTabela(TabelaColaboradores);
        // The table is seeded first so the lookup searches a populated table; on an empty one a
        // null would prove nothing.
        _banco.Inserir(TabelaColaboradores, DadosDeColaboradorParaTeste.ObterColaboradoresParaTeste());

        // Act: Tentar obter colaborador por código de usuário inexistente
        var colaboradorNaoEncontrado = _todosOsColaborador.ObterPor(999999);

        // Assert: Garantir que o colaborador não foi encontrado
        Assert.Null(colaboradorNaoEncontrado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_colaboradores()
    {
        // Arrange: Semear banco de dados com múltiplos colaboradores
        var colaboradoresParaTeste = DadosDeColaboradorParaTeste.ObterColaboradoresParaTeste();
        _banco.LimparTabela(TabelaColaboradores);
        _banco.Inserir(TabelaColaboradores, colaboradoresParaTeste);

        // Act: Obter todos os colaboradores
        var colaboradoresEncontrados = _todosOsColaborador.ObterTodos();

        // Assert
        Assert.Equal(colaboradoresParaTeste.Count, colaboradoresEncontrados.Count);
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_nao_ha_colaboradores()
    {
        // Arrange: Garantir que a tabela está limpa
        _banco.LimparTabela(TabelaColaboradores);

        // Act: Obter todos os colaboradores
        var colaboradoresEncontrados = _todosOsColaborador.ObterTodos();

        // Assert: Deve retornar lista vazia
        Assert.Empty(colaboradoresEncontrados);
    }
}
