/*
 * Integration tests for the `ITodasTransferenciaEntreConta` repository run against a real test
 * database, alongside in-memory checks of the filter classes' lambda expressions. Both the
 * repository and the `IBancoDeDadosParaTeste` helper are resolved from the shared `TesteFixture`
 * provider. Each database test first empties the transfer table, then seeds one row through
 * `IncluirTransferenciaEntreConta`. It then calls the repository and compares the result field by
 * field with `ValidarTransferenciaEntreConta`. The table is the only shared state, so the tests
 * depend on running one at a time within the xUnit collection.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasEntreContas;

/// <summary>
/// xUnit does not run classes in the same named collection in parallel. That matters here because
/// every test clears and reads the same table, and `IncluirTransferenciaEntreConta` finds its row
/// by `MAX("Id")`.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasTransferenciaEntreConta
{
    /// <summary>
    /// The repository under test; each test reaches the database through it and then cross-checks
    /// with raw queries via `_banco`.
    /// </summary>
    private readonly ITodasTransferenciaEntreConta  _todasTransferenciaEntreConta;
    /// <summary>
    /// The test-side database helper, used for clearing the table, raw inserts, scalar SQL reads
    /// and generic reads that bypass the repository.
    /// </summary>
    private readonly IBancoDeDadosParaTeste         _banco;
    /// <summary>
    /// The physical table name, interpolated into the raw SQL of most tests. The query inside
    /// `IncluirTransferenciaEntreConta` spells the same name literally, so a rename must touch both
    /// places.
    /// </summary>
    private const    string                         TabelaTransferenciaEntreConta = "IV_IB_TransferenciaEntreConta";

    /// <summary>
    /// xUnit injects the collection fixture, and the constructor resolves both services from its
    /// provider. The repository and the helper therefore share whatever configuration the fixture
    /// registered.
    /// </summary>
    public TesteTodasTransferenciaEntreConta(TesteFixture fixture)
    {
        _todasTransferenciaEntreConta   = fixture.Provider.GetRequiredService<ITodasTransferenciaEntreConta>()   ?? throw new Exception("Serviço ITodasTransferenciaEntreConta não encontrados");
        _banco                          = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Seeds one row and returns the domain object that the repository is expected to read back.
    /// The raw insert data and the expected object are built from the same `status` and `situacao`,
    /// so they describe the same transfer. Both parameters default to `Gerado`, and every caller in
    /// this class uses those defaults.
    /// </summary>
    private TransferenciaEntreConta IncluirTransferenciaEntreConta(BoletoStatus status = BoletoStatus.Gerado, BoletoSituacao situacao = BoletoSituacao.Gerado)
    {
        var insert = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreContaParaTeste(status,situacao);
        // The row goes in through the helper rather than the repository. Read tests therefore do
        // not depend on `Incluir` working.
        _banco.Inserir(TabelaTransferenciaEntreConta, insert);
        var transferenciaEntreConta = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta(status,situacao);
        // The database assigns the id, so it is read back as the largest `Id` in the table. This
        // is only correct when no other row is inserted between the insert and this query, which
        // the table clear and the serial collection ensure.
        transferenciaEntreConta.Id = _banco.ExecutarEscalar<int>("SELECT MAX(\"Id\") FROM \"IV_IB_TransferenciaEntreConta\"");

        return transferenciaEntreConta;
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_transferencias_entre_conta()
    {
        // Clearing first makes `Assert.Single` meaningful: the only row left is the one seeded on
        // the next line.
        _banco.LimparTabela(TabelaTransferenciaEntreConta);
        var transferenciaEntreConta = IncluirTransferenciaEntreConta();
        var transferenciasBanco = _todasTransferenciaEntreConta.ObterTodas();

        Assert.Single(transferenciasBanco);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, transferenciasBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_pelo_id()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();
        // The `long` cast selects the `ObterPor(long)` overload, as opposed to the filter-object
        // overloads used further down.
        var transferenciaBanco      = _todasTransferenciaEntreConta.ObterPor((long)transferenciaEntreConta.Id);

        Assert.NotNull(transferenciaBanco);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, transferenciaBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_pelo_numero_de_transferencia()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();
        // Same flow as the previous test, but `Id` is passed without a cast, so overload
        // resolution picks by the type of `Id` itself.
        var transferenciaBanco      = _todasTransferenciaEntreConta.ObterPor(transferenciaEntreConta.Id);

        Assert.NotNull(transferenciaBanco);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, transferenciaBanco);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_transferencia_entre_conta()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        // Here the row is written by the repository's own `Incluir`, so no raw insert is done and
        // nothing is seeded with `IncluirTransferenciaEntreConta`.
        var transferenciaEntreConta = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciaEntreConta();
        // `Incluir` returns the new row's id, which the queries below use to find exactly that
        // row.
        var transferenciaEntreContaId = _todasTransferenciaEntreConta.Incluir(transferenciaEntreConta);

        // Three columns are read back with separate scalar queries and compared to the object that
        // was passed in. This checks the column mapping of `ContratoOrigem`, `Finalidade` and
        // `ValorDaTransferencia` without going through the repository's read path.
        var contratoIdBanco = _banco.ExecutarEscalar<int>($"SELECT \"ContratoOrigem\" FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreContaId}");
        var finalidade = _banco.ExecutarEscalar<string>($"SELECT \"Finalidade\" FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreContaId}");
        var valorTransferencia = _banco.ExecutarEscalar<decimal>($"SELECT \"ValorDaTransferencia\" FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreContaId}");

        Assert.True(transferenciaEntreContaId > 0);
        Assert.Equal(transferenciaEntreConta.ContratoOrigem, contratoIdBanco);
        Assert.Equal(transferenciaEntreConta.Finalidade, finalidade);
        Assert.Equal(transferenciaEntreConta.ValorDaTransferencia, valorTransferencia);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_lista_de_transferencia_entre_conta()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);
            
        var transferenciaEntreConta     = IncluirTransferenciaEntreConta();
        // Only `Finalidade` is changed, and only that column is asserted afterwards.
        transferenciaEntreConta.Finalidade = "Finalidade atualizada";
        // `Atualizar` takes a collection, so the single object is wrapped in a one-element
        // collection expression.
        _todasTransferenciaEntreConta.Atualizar([transferenciaEntreConta]);

        var atualizado = _banco.ExecutarEscalar<string>($"SELECT \"Finalidade\" FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreConta.Id}");

        Assert.Equal("Finalidade atualizada", atualizado);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_lista_de_transferencia_entre_conta()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // `Remover` takes a list of ids; a count of zero for that id afterwards shows the row was
        // deleted.
        _todasTransferenciaEntreConta.Remover([transferenciaEntreConta.Id]);

        var count = _banco.ExecutarEscalar<int>($"SELECT COUNT(*) FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreConta.Id}");
        Assert.Equal(0, count);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_a_situacao_de_uma_lista_de_transferencia_entre_conta()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);
            
        var transferenciaEntreConta     = IncluirTransferenciaEntreConta();
        // Takes a list of ids and one target situation for all of them; here the list holds one id
        // and the target is `Rejeitado`.
        _todasTransferenciaEntreConta.AtualizarSituacao([transferenciaEntreConta.Id], BoletoSituacao.Rejeitado);

        // `Situacao` is read as an `int` and compared with the enum's numeric value, so the column
        // stores the enum as its integer.
        var situacao = _banco.ExecutarEscalar<int>($"SELECT \"Situacao\" FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreConta.Id}");
            
        Assert.Equal((int)BoletoSituacao.Rejeitado, situacao);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_a_situacao_de_processamento_de_uma_transferencia_entre_conta()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();               
        // Unlike `AtualizarSituacao`, this method takes a single id and a plain `int`, so the enum
        // is cast before the call. The result is checked in the same `Situacao` column.
        _todasTransferenciaEntreConta.AtualizarSituacaoDeProcessamento(transferenciaEntreConta.Id, (int)BoletoSituacao.Remessa );
        var situacao = _banco.ExecutarEscalar<int>($"SELECT \"Situacao\" FROM \"{TabelaTransferenciaEntreConta}\" WHERE \"Id\" = {transferenciaEntreConta.Id}");
            
        Assert.Equal((int)BoletoSituacao.Remessa, situacao);
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_contrato()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // Contract code 10 must match the contract on the seeded row for `Assert.Single` to pass.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorContrato
        {
            ContratosCodigo = [10]
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_ids()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // Filtering by the id just read from the table, so exactly the seeded row is expected.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorIds
        {
            ListaDeIds = [transferenciaEntreConta.Id]
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_lancamento()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // A start and end date both set to today select only rows launched today, so the seeded
        // row's launch date must fall on today.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorLancamento
        {
            DataDeInicio = DateTime.Today,
            DataDeTermino = DateTime.Today
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_protocolo_de_pagamento_online()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // The protocol string must equal the `ProtocoloPagamentoOnline` of the seeded row for the
        // single match to occur.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorProtocoloPagamentoOnline
        {
            Protocolos = ["PROTO-TEC-001"]
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_situacao()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // The filter compares against numeric situation codes; the test expects code 1 to match
        // the situation of the row seeded with the defaults.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorSituacao
        {
            ListaDeSituacao = [1]
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_status()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // Same pattern as the situation filter, but on the status column; code 1 must match the
        // default seeded status.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorStatus
        {
            ListaDeStatus = [1]
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_por_filtro_de_vencimento()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();

        // The due-date window runs from today to five days ahead, and the seeded row's due date
        // must fall inside it.
        var filtroPorContrato = new FiltraTransferenciaEntreContaPorVencimento
        {
            DataDeInicio = DateTime.Today,
            DataDeTermino = DateTime.Today.AddDays(5)
        };

        var resultado = _todasTransferenciaEntreConta.ObterPor(filtroPorContrato);

        Assert.Single(resultado);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_do_banco()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferenciaEntreConta = IncluirTransferenciaEntreConta();
            
        // Reads through the generic helper rather than the repository. This checks that
        // `TransferenciaEntreConta` maps to the table on its own, independently of the
        // repository's queries.
        var buscaDoBanco = _banco.ObterTodos<TransferenciaEntreConta>();

        Assert.Single(buscaDoBanco);
        ValidarTransferenciaEntreConta(transferenciaEntreConta, buscaDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_transferencia_entre_conta_do_banco_por_id()
    {
        _banco.LimparTabela(TabelaTransferenciaEntreConta);

        var transferencia = IncluirTransferenciaEntreConta();
            
        // The helper's predicate overload returns one object, which is compared with the seeded
        // one.
        var buscaDoBanco = _banco.ObterPor<TransferenciaEntreConta>(x => x.Id == transferencia.Id);
        Assert.NotNull(buscaDoBanco);
        ValidarTransferenciaEntreConta(transferencia, buscaDoBanco);
    }

    [Fact]
    public void FiltraTransferenciaEntreContaPorLancamento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
    {
        // The filter tests below never touch the database. The filter's expression is compiled
        // into a delegate and run with LINQ to Objects over a fixed in-memory list, so they test
        // only the filter's boundary logic.
        var transferenciasDeTestes  = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciasParaTesteDeFiltro();
        var filtroPorLancamento     = new FiltraTransferenciaEntreContaPorLancamento { DataDeTermino = DateTime.Today };
        var transferenciasFiltradas = transferenciasDeTestes
            .Where(filtroPorLancamento.ObterExpressaoLambdaParaFiltro().Compile())
            .ToList();

        // With only an end date, ids 1 and 3 are expected and id 2 is left out. Since id 1 is also
        // expected in the start-only case, its date must satisfy both bounds.
        Assert.Equal(2, transferenciasFiltradas.Count);
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 1), transferenciasFiltradas.Single(t => t.Id == 1));
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 3), transferenciasFiltradas.Single(t => t.Id == 3));
    }

    [Fact]
    public void FiltraTransferenciaEntreContaPorLancamento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
    {
        var transferenciasDeTestes  = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciasParaTesteDeFiltro();
        var filtroPorLancamento     = new FiltraTransferenciaEntreContaPorLancamento { DataDeInicio = DateTime.Today };
        var transferenciasFiltradas = transferenciasDeTestes
            .Where(filtroPorLancamento.ObterExpressaoLambdaParaFiltro().Compile())
            .ToList();

        // The mirror of the end-only case: with only a start date, ids 1 and 2 pass and id 3 is
        // excluded.
        Assert.Equal(2, transferenciasFiltradas.Count);
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 1), transferenciasFiltradas.Single(t => t.Id == 1));
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 2), transferenciasFiltradas.Single(t => t.Id == 2));
    }

    [Fact]
    public void FiltraTransferenciaEntreContaPorLancamento_deve_retornar_nulo_quando_sem_nenhuma_data()
    {
        var filtroPorLancamento     = new FiltraTransferenciaEntreContaPorLancamento();
        // With neither date set, there is no criterion to apply and the filter returns `null`
        // rather than a match-all expression. Callers must check for `null` before calling
        // `Compile`, which the tests above do not need to do because they always set one date.
        var filtroLambdaPorLancamento = filtroPorLancamento.ObterExpressaoLambdaParaFiltro();
        Assert.Null(filtroLambdaPorLancamento);
    }

    [Fact]
    public void FiltraTransferenciaEntreContaPorVencimento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
    {
        var transferenciasDeTestes      = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciasParaTesteDeFiltro();
        var filtroPorVencimento         = new FiltraTransferenciaEntreContaPorVencimento { DataDeTermino = DateTime.Today };
        var filtroLambdaPorVencimento   = filtroPorVencimento.ObterExpressaoLambdaParaFiltro();
        // The vencimento filter follows the same contract as the lancamento filter: an expression
        // built from whichever bounds are set.
        var transferenciasFiltradas     = transferenciasDeTestes.Where(filtroLambdaPorVencimento.Compile()).ToList();

        // The same ids 1 and 3 are expected as in the lancamento end-only case, so the test data's
        // due dates relate to today the same way its launch dates do.
        Assert.Equal(2, transferenciasFiltradas.Count);
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 1), transferenciasFiltradas.Single(t => t.Id == 1));
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 3), transferenciasFiltradas.Single(t => t.Id == 3));
    }

    [Fact]
    public void FiltraTransferenciaEntreContaPorVencimento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
    {
        var transferenciasDeTestes      = DadosDeTransferenciaEntreContaParaTeste.ObterTransferenciasParaTesteDeFiltro();
        var filtroPorVencimento         = new FiltraTransferenciaEntreContaPorVencimento { DataDeInicio = DateTime.Today };
        var filtroLambdaPorVencimento   = filtroPorVencimento.ObterExpressaoLambdaParaFiltro();
        var transferenciasFiltradas     = transferenciasDeTestes.Where(filtroLambdaPorVencimento.Compile()).ToList();

        Assert.Equal(2, transferenciasFiltradas.Count);
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 1), transferenciasFiltradas.Single(t => t.Id == 1));
        ValidarTransferenciaEntreConta(transferenciasDeTestes.Single(t => t.Id == 2), transferenciasFiltradas.Single(t => t.Id == 2));
    }

    [Fact]
    public void FiltraTransferenciaEntreContaPorVencimento_deve_retornar_nulo_quando_sem_nenhuma_data()
    {
        var filtroPorVencimento         = new FiltraTransferenciaEntreContaPorVencimento();
        var filtroLambdaPorVencimento   = filtroPorVencimento.ObterExpressaoLambdaParaFiltro();
        // As with the lancamento filter, no dates means `null` and not an always-true expression.
        Assert.Null(filtroLambdaPorVencimento);
    }

    /// <summary>
    /// Compares every mapped property of the expected and read-back objects, so one helper covers
    /// both repository reads and helper reads. Both the raw column values and their enum views (for
    /// example `Status` and `StatusEnum`) are compared, which checks both the stored numbers and
    /// their conversion. `Assert.Equal` throws on the first difference, so a failure reports only
    /// the first mismatched property.
    /// </summary>
    private static void ValidarTransferenciaEntreConta(TransferenciaEntreConta objetoEsperado, TransferenciaEntreConta objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataTransferencia, objetoDoBanco.DataTransferencia);
        Assert.Equal(objetoEsperado.ContratoOrigem, objetoDoBanco.ContratoOrigem);
        Assert.Equal(objetoEsperado.ContratoDestino, objetoDoBanco.ContratoDestino);
        Assert.Equal(objetoEsperado.ValorDaTransferencia, objetoDoBanco.ValorDaTransferencia);
        Assert.Equal(objetoEsperado.MeioDePagamento, objetoDoBanco.MeioDePagamento);
        Assert.Equal(objetoEsperado.MeioDePagamentoEnum, objetoDoBanco.MeioDePagamentoEnum);
        Assert.Equal(objetoEsperado.TipoDeTransfrencia, objetoDoBanco.TipoDeTransfrencia);
        Assert.Equal(objetoEsperado.TiposDeTransferenciaEnum, objetoDoBanco.TiposDeTransferenciaEnum);
        Assert.Equal(objetoEsperado.FormaDePagamentoBanco, objetoDoBanco.FormaDePagamentoBanco);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
        Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        Assert.Equal(objetoEsperado.SituacaoEnum, objetoDoBanco.SituacaoEnum);
        Assert.Equal(objetoEsperado.Finalidade, objetoDoBanco.Finalidade);
        Assert.Equal(objetoEsperado.ValorPorExtenso, objetoDoBanco.ValorPorExtenso);
        Assert.Equal(objetoEsperado.FavorecidoPaisBanco, objetoDoBanco.FavorecidoPaisBanco);
        Assert.Equal(objetoEsperado.FavorecidoBanco, objetoDoBanco.FavorecidoBanco);
        Assert.Equal(objetoEsperado.FavorecidoAgencia, objetoDoBanco.FavorecidoAgencia);
        Assert.Equal(objetoEsperado.FavorecidoConta, objetoDoBanco.FavorecidoConta);
        Assert.Equal(objetoEsperado.AutenticacaoDoPagamento, objetoDoBanco.AutenticacaoDoPagamento);
        Assert.Equal(objetoEsperado.NossoNumeroBanco, objetoDoBanco.NossoNumeroBanco);
        Assert.Equal(objetoEsperado.DataDoPagamento, objetoDoBanco.DataDoPagamento);
        Assert.Equal(objetoEsperado.ContasAPagarCodigo, objetoDoBanco.ContasAPagarCodigo);
        Assert.Equal(objetoEsperado.UtilizarContaContabilProvisoria, objetoDoBanco.UtilizarContaContabilProvisoria);
        Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
        Assert.Equal(objetoEsperado.QuantidadeAssinaturas, objetoDoBanco.QuantidadeAssinaturas);
        Assert.Equal(objetoEsperado.ProjetoDestino, objetoDoBanco.ProjetoDestino);
        Assert.Equal(objetoEsperado.FilialDestinoCodigo, objetoDoBanco.FilialDestinoCodigo);
        Assert.Equal(objetoEsperado.ProtocoloPagamentoOnline, objetoDoBanco.ProtocoloPagamentoOnline);
        Assert.Equal(objetoEsperado.LcmDestino, objetoDoBanco.LcmDestino);
        Assert.Equal(objetoEsperado.DataCriacaoPagamento, objetoDoBanco.DataCriacaoPagamento);
        Assert.Equal(objetoEsperado.MultiplasContasOrigem, objetoDoBanco.MultiplasContasOrigem);
        Assert.Equal(objetoEsperado.Usuario, objetoDoBanco.Usuario);
        Assert.Equal(objetoEsperado.Operacao, objetoDoBanco.Operacao);
    }
}
