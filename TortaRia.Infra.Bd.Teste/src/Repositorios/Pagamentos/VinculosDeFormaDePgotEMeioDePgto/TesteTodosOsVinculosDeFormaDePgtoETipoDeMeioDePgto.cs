/*
 * Exercises the repository that links a payment form name to a payment means type, using the
 * shared test database. Each test seeds rows straight into the link table through the test
 * database helper, calls one repository method, then reads the table back through the helper and
 * compares form name and means type. Every test uses its own form name, so a row seeded by one
 * test is not mistaken for another's when looked up by name.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto
{
    private readonly ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto
        _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Table that the raw inserts write to; its column names must match the dictionary keys built
    /// by the test data class.
    /// </summary>
    private const string TabelaVinculo = "IV_IB_FormaDePagamentoPorMeioDePagamento";

    public TesteTodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto(TesteFixture fixture)
    {
        _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto =
        fixture.Provider.GetRequiredService<ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto>()
        ?? throw new Exception("Serviço ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto não encontrados");

        // Helper used to seed and inspect the table without going through the repository under
        // test.
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_incluir_um_vinculo()
    {
        var novoVinculo = DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculo(
            "FORMA_INCLUIR", TiposDeMeioPagamento.Boleto);
        
        _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.Incluir(novoVinculo);
        
        // The saved row is read back by its form name, outside the repository, to confirm the
        // insert reached the table.
        var vinculoSalvo = _banco.ObterPor<VinculoDeFormaDePgtoEMeioDePgto>(
            x => x.FormaDePagamento == "FORMA_INCLUIR");

        ValidarVinculo(novoVinculo, vinculoSalvo);
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_vinculos()
    {
        _banco.Inserir(TabelaVinculo, 
            DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculoParaTeste(
                "FORMA_TODOS", TiposDeMeioPagamento.Boleto));

        var vinculos = _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.ObterTodos();

        // Only non-emptiness is checked; the seeded FORMA_TODOS row ensures at least one row is
        // present.
        Assert.NotEmpty(vinculos);
    }

    [Fact]
    public void Deve_ser_possivel_obter_um_vinculo_pela_forma_de_pagamento()
    {
        var vinculoEsperado = DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculo(
            "FORMA_BUSCA", TiposDeMeioPagamento.Boleto);
        
        _banco.Inserir(TabelaVinculo, 
            DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculoParaTeste(
                "FORMA_BUSCA", TiposDeMeioPagamento.Boleto));

        var vinculoRetornado = _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.ObterPor("FORMA_BUSCA");

        Assert.NotNull(vinculoRetornado);

        ValidarVinculo(vinculoEsperado, vinculoRetornado);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_um_vinculo()
    {
        // Arrange - Insere um vínculo inicial
        var vinculoOriginal = DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculo(
            "FORMA_ATUALIZAR", TiposDeMeioPagamento.Boleto);
        
        _banco.Inserir(TabelaVinculo, 
            DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculoParaTeste(
                "FORMA_ATUALIZAR", TiposDeMeioPagamento.Boleto));

        // The row is reloaded through the helper so Atualizar receives the object as stored rather
        // than the one built above.
        var vinculoAtualizar = _banco.ObterPor<VinculoDeFormaDePgtoEMeioDePgto>(
            x => x.FormaDePagamento == "FORMA_ATUALIZAR");

        vinculoAtualizar.TipoDoMeioPagamento = TiposDeMeioPagamento.Transferencia;

        _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.Atualizar(vinculoAtualizar);

        var vinculoAtualizado = _banco.ObterPor<VinculoDeFormaDePgtoEMeioDePgto>(
            x => x.FormaDePagamento == "FORMA_ATUALIZAR");

        // The built copy is given the new means so it serves as the expected state after the
        // update.
        vinculoOriginal.TipoDoMeioPagamento = TiposDeMeioPagamento.Transferencia;

        ValidarVinculo(vinculoOriginal, vinculoAtualizado);
    }

    [Fact]
    public void Deve_ser_possivel_remover_um_vinculo()
    {        
        _banco.Inserir(TabelaVinculo, 
            DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculoParaTeste(
                "FORMA_REMOVER", TiposDeMeioPagamento.Boleto));

        var vinculo = _banco.ObterPor<VinculoDeFormaDePgtoEMeioDePgto>(
            x => x.FormaDePagamento == "FORMA_REMOVER");
        
        // Remover receives the object loaded from the table, not a newly built one.
        _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.Remover(vinculo);
        
        // Assert - Verifica se foi removido
        var vinculoRemovido = _banco.ObterPor<VinculoDeFormaDePgtoEMeioDePgto>(
            x => x.FormaDePagamento == "FORMA_REMOVER");

        // The helper's lookup is expected to yield null once no row has this form name.
        Assert.Null(vinculoRemovido);
    } 

    [Fact]
    public void Deve_ser_possivel_obter_um_vinculo_pelo_meio_de_pagamento()
    {        
        // Other tests also seed Boleto links; clearing the table first leaves FORMA_MEIO as the
        // only Boleto row, so the lookup by means can only return that row.
        _banco.LimparTabela(TabelaVinculo);

        var vinculoEsperado = DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculo(
            "FORMA_MEIO", TiposDeMeioPagamento.Boleto);
        
        _banco.Inserir(TabelaVinculo, 
            DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste.ObterVinculoParaTeste(
                "FORMA_MEIO", TiposDeMeioPagamento.Boleto));

        var vinculoRetornado = _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.ObterPorMeioDePgto(
            TiposDeMeioPagamento.Boleto);

        Assert.NotNull(vinculoRetornado);

        ValidarVinculo(vinculoEsperado, vinculoRetornado);
    }

    /// <summary>
    /// Compares only the form name and the means type, so any other fields on the two objects are
    /// ignored.
    /// </summary>
    private static void ValidarVinculo(
        VinculoDeFormaDePgtoEMeioDePgto objetoEsperado,
        VinculoDeFormaDePgtoEMeioDePgto objetoDoBanco)
    {
        Assert.Equal(
            objetoEsperado.FormaDePagamento,
            objetoDoBanco.FormaDePagamento);

        Assert.Equal(
            objetoEsperado.TipoDoMeioPagamento,
            objetoDoBanco.TipoDoMeioPagamento);
    }
}
