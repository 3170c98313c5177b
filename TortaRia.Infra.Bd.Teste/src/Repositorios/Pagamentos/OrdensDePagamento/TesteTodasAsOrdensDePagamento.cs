/*
 * Integration tests for the ITodasAsOrdensDePagamento repository, run against a real test database
 * reached through IBancoDeDadosParaTeste. Almost every test first empties the order tables,
 * inserts one order row directly through the test database helper, and reads it back so the
 * database-assigned Codigo is known. It then calls one repository query, update or removal method
 * and checks the result field by field against that row. Because each test depends on the tables
 * holding exactly the rows it inserted, tests sharing these tables must not run at the same time.
 */
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento;

/// <summary>
/// Tests placed in the same xUnit collection run one after another, and the collection's fixture is
/// shared with them through the constructor, so these tests do not interleave their table clearing
/// and inserts with others in the collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsOrdensDePagamento
{
    private readonly ITodasAsOrdensDePagamento _todasAsOrdensDePagamento;
    private readonly EstruturaParaTestes.IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Names of the tables the helper methods clear and insert into directly, bypassing the
    /// repository under test.
    /// </summary>
    private const string TabelaOrdem = "IV_IB_OrdemDePagamento";
    private const string TabelaPagamentosDaOrdem = "IV_IB_PagamentosDaOrdemDePagamento";

    /// <summary>
    /// Both the repository and the database helper come from the fixture's service provider, so the
    /// tests exercise whatever implementation that provider registers.
    /// </summary>
    public TesteTodasAsOrdensDePagamento(EstruturaParaTestes.TesteFixture fixture)
    {
        _todasAsOrdensDePagamento = fixture.Provider.GetRequiredService<ITodasAsOrdensDePagamento>()
                                    ?? throw new Exception("Serviço ITodasAsOrdensDePagamento não encontrados");

        _banco = fixture.Provider.GetRequiredService<EstruturaParaTestes.IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Empties the payments-of-order table first and then the orders table, so each test starts
    /// with no rows and the single-result assertions can count on seeing only its own order.
    /// </summary>
    private void LimparOrdensDePagamento()
    {
        _banco.LimparTabela(TabelaPagamentosDaOrdem);
        _banco.LimparTabela(TabelaOrdem);
    }

    /// <summary>
    /// Builds an order row from the test data helper and inserts it straight into the table. Tests
    /// override only the argument they filter on, for example contract 9 or status Processado, and
    /// keep the defaults (contract 1, "remessa.txt", Aberto) for the rest.
    /// </summary>
    private OrdemDePagamento IncluirOrdem(
        int codigoDoContratoBancario = 1,
        string nomeDoArquivo = "remessa.txt",
        StatusDaOrdemDePagamentoEnum status = StatusDaOrdemDePagamentoEnum.Aberto)
    {
        var valores = DadosDeOrdemDePagamentoParaTeste.ObterOrdemParaTeste(
            codigoDoContratoBancario,
            nomeDoArquivo,
            status);
        _banco.Inserir(TabelaOrdem, valores);
        // Reading the row back yields the order with the Codigo the database assigned. Single
        // throws unless exactly one order exists, so this only works after the tables have been
        // cleared.
        return _banco.ObterTodos<OrdemDePagamento>().Single();
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_ordem_de_pagamento()
    {
        LimparOrdensDePagamento();

        // Unlike the other tests, this one builds a full domain object and sends it through the
        // repository's own insert instead of the direct table insert.
        var ordemDePagamento = DadosDeOrdemDePagamentoParaTeste.ObterOrdem(
            1, "remessa.txt", StatusDaOrdemDePagamentoEnum.Aberto,
            "Contrato de teste",
            "Aberto",
            1000.50m,
            "Inclusão Pagamento",
            TipoDaOrdemDePagamentoEnum.InclusaoDePagamento,
            2,
            500.25m);
        var resultado = _todasAsOrdensDePagamento.Incluir(ordemDePagamento);
        // Only a positive return value is checked here. The stored row itself is not read back.
        Assert.True(resultado > 0);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordem_pelo_codigo()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem();
        var ordemObtida = _todasAsOrdensDePagamento.ObterPeloCodigo(ordemInserida.Codigo);

        Assert.NotNull(ordemObtida);
        ValidarOrdemDePagamento(ordemInserida, ordemObtida!);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_uma_lista_de_codigos()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem();
        // Passes a list holding one code; the list result must contain exactly that order.
        var lista = _todasAsOrdensDePagamento.ObterPor( [ordemInserida.Codigo ]);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_contrato()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem(codigoDoContratoBancario: 9);
        var lista = _todasAsOrdensDePagamento.ObterTodasPorContrato(9);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_status()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem(status: StatusDaOrdemDePagamentoEnum.Processado);
        var lista = _todasAsOrdensDePagamento.ObterTodasPorStatus(StatusDaOrdemDePagamentoEnum.Processado);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_contrato_e_status()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem(codigoDoContratoBancario: 10, status: StatusDaOrdemDePagamentoEnum.Aberto);
        // This overload of ObterTodasPorStatus takes a contract code as well as a status. The
        // inserted order matches both, contract 10 and Aberto.
        var lista = _todasAsOrdensDePagamento.ObterTodasPorStatus(10, StatusDaOrdemDePagamentoEnum.Aberto);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_ordem()
    {
        LimparOrdensDePagamento();

        var ordem = IncluirOrdem();
        // The change is made only in memory. After Atualizar, the expected object carries the new
        // Motivo, so the comparison passes only if the update was persisted.
        ordem.Motivo = "Motivo atualizado";
        _todasAsOrdensDePagamento.Atualizar(ordem);

        // The row is read back through the test helper rather than the repository, so this check
        // does not depend on the repository's own read methods being correct.
        var ordemObtida = _banco.ObterPor<OrdemDePagamento>(x => x.Codigo == ordem.Codigo);
        ValidarOrdemDePagamento(ordem, ordemObtida);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_lista_de_ordens()
    {
        LimparOrdensDePagamento();

        var ordem = IncluirOrdem();
        ordem.Motivo = "Motivo em lote";
        // Same check as the single-order update, but through the overload that takes a list of
        // orders.
        _todasAsOrdensDePagamento.Atualizar(new List<OrdemDePagamento> { ordem });

        var ordemObtida = _banco.ObterPor<OrdemDePagamento>(x => x.Codigo == ordem.Codigo);
        ValidarOrdemDePagamento(ordem, ordemObtida);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_ordem()
    {
        LimparOrdensDePagamento();

        var ordem = IncluirOrdem();
        _todasAsOrdensDePagamento.Remover(ordem.Codigo);

        var ordemObtida = _banco.ObterPor<OrdemDePagamento>(x => x.Codigo == ordem.Codigo);
        // After removal, looking the code up through the helper is expected to give null.
        Assert.Null(ordemObtida);
    }

    [Fact]
    public void Deve_indicar_que_existe_ordem_com_nome_de_arquivo()
    {
        LimparOrdensDePagamento();

        // The file name passed here must match the one queried below, character for character.
        IncluirOrdem(nomeDoArquivo: "remessa-existente.txt");
        bool ret = _todasAsOrdensDePagamento.ExisteOrdemComNomeDeArquivo("remessa-existente.txt");
        Assert.True(ret);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_filtro_de_contrato()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem(codigoDoContratoBancario: 11);
        // This filter keeps only orders whose contract code is in ContratosCodigo. The inserted
        // order uses contract 11, so the single-element list matches it.
        var filtro = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorContrato
        {
            ContratosCodigo = [11]
        };
        var lista = _todasAsOrdensDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_filtro_de_status()
    {
        LimparOrdensDePagamento();

        // Relies on IncluirOrdem's default status Aberto, which is the only status listed in the
        // filter below.
        var ordemInserida = IncluirOrdem();
        var filtro = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorStatus
        {
            ListaDeStatus = [(int)StatusDaOrdemDePagamentoEnum.Aberto]
        };
        var lista = _todasAsOrdensDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_filtro_de_codigos()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem();
        var filtro = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentosPorCodigos
        {
            ListaIds = [ordemInserida.Codigo]
        };
        var lista = _todasAsOrdensDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_filtro_de_data()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem();
        var filtro = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorData
        {
            DataDeInicio = DateTime.Today.AddDays(-1),
            DataDeTermino = DateTime.Today.AddDays(1)
        };
        var lista = _todasAsOrdensDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_sem_nenhum_filtro()
    {
        LimparOrdensDePagamento();
        var ordemInserida = IncluirOrdem();
        // With no filters at all, the call must return every order. After clearing, that is only
        // the one just inserted.
        var lista = _todasAsOrdensDePagamento.ObterPor();
        
        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ordens_combinando_filtro_de_contrato_e_de_status()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem(codigoDoContratoBancario: 12);
        var filtroContrato = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorContrato
        {
            ContratosCodigo = [12]
        };
        var filtroStatus = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorStatus
        {
            ListaDeStatus = [(int)StatusDaOrdemDePagamentoEnum.Aberto]
        };
        // Both filters are passed together, and the order satisfies each of them (contract 12 and
        // status Aberto), so it is expected in the result.
        var lista = _todasAsOrdensDePagamento.ObterPor(filtroContrato, filtroStatus);
        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_filtro_de_data_apenas_ate_a_data_de_termino()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem();
        var filtro = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorData
        {
            DataDeTermino = DateTime.Today.AddDays(1)
        };
        var lista = _todasAsOrdensDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ordens_por_filtro_de_data_apenas_a_partir_da_data_de_inicio()
    {
        LimparOrdensDePagamento();

        var ordemInserida = IncluirOrdem();
        var filtro = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorData
        {
            DataDeInicio = DateTime.Today.AddDays(-1)
        };
        var lista = _todasAsOrdensDePagamento.ObterPor(filtro);

        Assert.Single(lista);
        ValidarOrdemDePagamento(ordemInserida, lista.First());
    }

    /// <summary>
    /// Touches no table, so no clearing is needed. A date filter with neither date set must give a
    /// null expression, which the other tests treat as the filter adding no condition.
    /// </summary>
    [Fact]
    public void FiltraOrdemDePagamentoPorData_deve_retornar_nulo_quando_sem_datas()
    {
        var filtroVazio = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.Filtros.FiltraOrdemDePagamentoPorData();
        var expressao = filtroVazio.ObterExpressaoLambdaParaFiltro();
        Assert.Null(expressao);
    }

    /// <summary>
    /// Compares every mapped field one by one, including both Status and StatusId and both
    /// TipoDePagamentoId and TipoDePagamentoEnum, so a mapping error in either form of a value
    /// fails the test. DataDeCriacao is compared exactly, so any precision lost on the database
    /// round trip would also fail here.
    /// </summary>
    private static void ValidarOrdemDePagamento(OrdemDePagamento objetoEsperado, OrdemDePagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.CodigoDoContratoBancario, objetoDoBanco.CodigoDoContratoBancario);
        Assert.Equal(objetoEsperado.NomeDoArquivo, objetoDoBanco.NomeDoArquivo);
        Assert.Equal(objetoEsperado.DataDeCriacao, objetoDoBanco.DataDeCriacao);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusId, objetoDoBanco.StatusId);
        Assert.Equal(objetoEsperado.UsuarioDescricao, objetoDoBanco.UsuarioDescricao);
        Assert.Equal(objetoEsperado.Aprovado, objetoDoBanco.Aprovado);
        Assert.Equal(objetoEsperado.Motivo, objetoDoBanco.Motivo);
        Assert.Equal(objetoEsperado.TotalAssinaturas, objetoDoBanco.TotalAssinaturas);
        Assert.Equal(objetoEsperado.ValorTotal, objetoDoBanco.ValorTotal);
        Assert.Equal(objetoEsperado.DataArquivo, objetoDoBanco.DataArquivo);
        Assert.Equal(objetoEsperado.ErroProcessoVan, objetoDoBanco.ErroProcessoVan);
        Assert.Equal(objetoEsperado.LogProcessoVan, objetoDoBanco.LogProcessoVan);
        Assert.Equal(objetoEsperado.TipoDePagamentoId, objetoDoBanco.TipoDePagamentoId);
        Assert.Equal(objetoEsperado.TipoDePagamentoEnum, objetoDoBanco.TipoDePagamentoEnum);
        Assert.Equal(objetoEsperado.PermitirRiscoSacado, objetoDoBanco.PermitirRiscoSacado);
        Assert.Equal(objetoEsperado.NumeroDaNota, objetoDoBanco.NumeroDaNota);
        Assert.Equal(objetoEsperado.SerieStr, objetoDoBanco.SerieStr);
        Assert.Equal(objetoEsperado.QuantidadeDeTitulos, objetoDoBanco.QuantidadeDeTitulos);
        Assert.Equal(objetoEsperado.ValorTotalPagamentos, objetoDoBanco.ValorTotalPagamentos);
    }
}
