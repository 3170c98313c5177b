/*
 * Integration tests for the branch-of-contract repository, run against a test database. Each test
 * first empties the IV_IB_FilialDoContratoDePagamento table and then seeds rows, either through
 * the repository or directly with the dictionary builder. It then calls one repository method and
 * reads the result back through IBancoDeDadosParaTeste. Every test uses its own contract id, 1
 * through 6, and ValidarFilialDoContrato compares the expected entity with the stored one property
 * by property.
 */
using static TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos.FiliaisDoContratoDePagamento.DadosDeFilialDoContratoDePagamentoParaTeste;

using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos.FiliaisDoContratoDePagamento;

/// <summary>
/// xUnit runs the tests of one collection one at a time, and these tests rely on that because each
/// of them clears the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsFilialDoContratoDePagamento
{
    private readonly ITodasAsFilialDoContratoDePagamento _todasAsFilialDoContratoDePagamento;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// This table name is used both to clear the table and to insert seed rows. It has to be the
    /// table that the repository and ObterTodos use, or clearing it would not isolate the tests.
    /// </summary>
    private const string TabelaFilialDoContrato = "IV_IB_FilialDoContratoDePagamento";

    /// <summary>
    /// Both dependencies come from the fixture's service provider, and GetRequiredService throws
    /// when a service is not registered.
    /// </summary>
    public TesteTodasAsFilialDoContratoDePagamento(TesteFixture fixture)
    {
        _todasAsFilialDoContratoDePagamento = fixture.Provider.GetRequiredService<ITodasAsFilialDoContratoDePagamento>()
                                              ?? throw new Exception("Serviço ITodasAsFilialDoContratoDePagamento não encontrados");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_adicionar_filiais_do_contrato()
    {
        // Arrange
        _banco.LimparTabela(TabelaFilialDoContrato);
        
        FilialDoContratoDePagamento filialDoContrato = DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContrato(1, 1, "Filial Teste", false);

        List<FilialDoContratoDePagamento> filiaisDoContrato = [filialDoContrato];

        // Act
        _todasAsFilialDoContratoDePagamento.Adicionar(filiaisDoContrato);

        // Assert
        var filiaisNoBanco = _banco.ObterTodos<FilialDoContratoDePagamento>()
            .Where(x => x.ContratoId == 1)
            .ToList();

        // Single passes only because the table was emptied first; a leftover row for contract 1
        // would make the count two.
        Assert.Single(filiaisNoBanco);
        ValidarFilialDoContrato(filialDoContrato, filiaisNoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_filiais_por_contrato()
    {
        // Arrange
        _banco.LimparTabela(TabelaFilialDoContrato);
        // The entity and the dictionary are built with the same arguments (2, 1, "Filial Teste",
        // false), so the entity describes exactly the row inserted next and serves as the expected
        // value.
        FilialDoContratoDePagamento filialDoContrato = DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContrato(2, 1, "Filial Teste", false);
        
        _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(2, 1, "Filial Teste", false));
        
        // Act
        List<FilialDoContratoDePagamento> resultado = _todasAsFilialDoContratoDePagamento.ObterPor(2);

        // Assert
        Assert.Single(resultado);
        ValidarFilialDoContrato(filialDoContrato, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_filiais_por_uma_lista_de_contratos()
    {
        // Arrange
        _banco.LimparTabela(TabelaFilialDoContrato);
        // Same pattern with contract 3. ObterTodosPorContrato takes a collection of ids, here
        // holding a single one, and exactly one row is expected back.
        FilialDoContratoDePagamento filialDoContrato = DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContrato(3, 1, "Filial Teste", false);
        
        _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(3, 1, "Filial Teste", false));
        
        // Act
        var resultado = _todasAsFilialDoContratoDePagamento.ObterTodosPorContrato([3]);

        // Assert
        Assert.Single(resultado);
        ValidarFilialDoContrato(filialDoContrato, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_filiais_do_contrato()
    {
        // Arrange
        _banco.LimparTabela(TabelaFilialDoContrato);
        var filialDoContrato = DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContrato(4, 1, "Filial Teste", false);
        
        _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(4, 1, "Filial Teste", false));
        
        // Recupera a entidade inserida
        FilialDoContratoDePagamento filialObtida = _banco.ObterPor<FilialDoContratoDePagamento>(x => x.ContratoId == 4 && x.FilialId == 1);
        
        // Modifica o nome da filial
        filialObtida.FilialNome = "Filial Atualizada";

        // Act
        _todasAsFilialDoContratoDePagamento.Atualizar([filialObtida]);

        // Assert
        var resultado = _banco.ObterPor<FilialDoContratoDePagamento>(x => x.ContratoId == 4 && x.FilialId == 1);
        // The expected entity gets the same new name, so the comparison checks that only
        // FilialNome changed and that the other seven properties survived the update.
        filialDoContrato.FilialNome= "Filial Atualizada";
        ValidarFilialDoContrato(filialDoContrato, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_lista_de_filiais_do_contrato()
    {
        // Arrange
        _banco.LimparTabela(TabelaFilialDoContrato);
        _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(5, 1, "Filial Teste", false));

        // The entity to remove is read from the table rather than built, so it carries what was
        // actually stored for contract 5, branch 1.
        var filialParaRemover = _banco.ObterPor<FilialDoContratoDePagamento>(x => x.ContratoId == 5 && x.FilialId == 1);
        
        // Act
        _todasAsFilialDoContratoDePagamento.Remover([filialParaRemover]);

        // Assert
        var filiaisRestantes = _banco.ObterTodos<FilialDoContratoDePagamento>()
            .Where(x => x.ContratoId == 5)
            .ToList();
        
        Assert.Empty(filiaisRestantes);
    }

    [Fact]
    public void Deve_ser_possivel_remover_filiais_por_codigo_do_contrato()
    {
        // Arrange
        _banco.LimparTabela(TabelaFilialDoContrato);
        // Removal here goes by contract id alone rather than by entity, so no read-back is needed
        // before the act step.
        _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(6, 1, "Filial Teste", false));
        
        // Act
        _todasAsFilialDoContratoDePagamento.RemoverPor(6);

        // Assert
        var filiaisRestantes = _banco.ObterTodos<FilialDoContratoDePagamento>()
            .Where(x => x.ContratoId == 6)
            .ToList();
        
        Assert.Empty(filiaisRestantes);
    }

    // Método auxiliar para validar as filiais do contrato
    private static void ValidarFilialDoContrato(FilialDoContratoDePagamento objetoEsperado, FilialDoContratoDePagamento objetoDoBanco)
    {
        // Compares all eight properties one by one instead of relying on the entity's equality, so
        // a failing assert shows the property value that differs.
        Assert.Equal(objetoEsperado.ContratoId, objetoDoBanco.ContratoId);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
        Assert.Equal(objetoEsperado.FilialNome, objetoDoBanco.FilialNome);
        Assert.Equal(objetoEsperado.Transitoria, objetoDoBanco.Transitoria);
        Assert.Equal(objetoEsperado.ContaDebito, objetoDoBanco.ContaDebito);
        Assert.Equal(objetoEsperado.ContaCredito, objetoDoBanco.ContaCredito);
        Assert.Equal(objetoEsperado.ObservacaoLcm, objetoDoBanco.ObservacaoLcm);
        Assert.Equal(objetoEsperado.ContaTransitoria, objetoDoBanco.ContaTransitoria);
    }
}
