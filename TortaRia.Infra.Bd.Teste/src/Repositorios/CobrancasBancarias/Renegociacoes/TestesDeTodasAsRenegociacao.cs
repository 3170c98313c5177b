/*
 * Integration tests for the renegotiation repository, run against the add-on database through
 * services resolved from a shared fixture, plus in-memory checks of each renegotiation filter's
 * expression. Most database tests first call Preparar, which empties the renegotiation table and
 * reinserts the standard seed rows, so each test starts from the same data whatever order they run
 * in. Results from the repository are checked against rows read back through the test database
 * helper, which does not go through the repository. Filter tests compile each filter's expression
 * and invoke it on one fixed in-memory renegotiation, so they touch no database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

/// <summary>
/// xUnit does not run tests of one collection in parallel, which matters because tests here
/// truncate and refill tables that other classes in the same collection may also use.
/// </summary>
[CollectionAttribute("TestesMigracoesERepositorios")]
public class TestesDeTodasAsRenegociacao
{
    /// <summary>
    /// Table emptied and reseeded by Limpar, Preparar and PrepararRenegociacaoEmAberto.
    /// </summary>
    private const string Tabela = "IV_IB_Renegociacao";
    /// <summary>
    /// Local company table, reset and seeded only by PrepararRenegociacaoEmAberto.
    /// </summary>
    private const string TabelaEmpresas = "IV_IB_CompanyLocal";
    /// <summary>
    /// Fixed date given to the in-memory renegotiation; the date filter tests place their bounds
    /// one day before and after it.
    /// </summary>
    private static readonly DateTime DataDoFiltro = new DateTime(2026, 8, 10);
    private readonly ITodasAsRenegociacao _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IDbConnectionString _conexaoStringBanco;
    private readonly string _bancoDoAddon;

    /// <summary>
    /// GetRequiredService throws if a service is not registered in the fixture's provider, so a
    /// missing registration fails construction before any test runs.
    /// </summary>
    public TestesDeTodasAsRenegociacao(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRenegociacao>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Only the database name is kept; it is passed to every helper call so reads and writes go
        // to the add-on database.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        // Kept for its CompanyDb value, which the open-renegotiation setup writes into the seeded
        // company row.
        _conexaoStringBanco = fixture.Provider.GetRequiredService<IDbConnectionString>();
    }

    [Fact]
    public void Deve_filtrar_renegociacoes_por_empresa_status_e_data()
    {
        Preparar();

        var statusId = (int)StatusRenegociacaoEnum.Aprovada;
        // The three filters go in together, and the test expects exactly one seeded row, "Terceira
        // renegociação", to satisfy company 1, approved status and a date inside May 2026 at the
        // same time.
        IFiltroRenegociacao[] filtros =
        [
            new FiltraRenegociacaoPorEmpresaId { EmpresaIds = [1] },
            new FiltraRenegociacaoPorStatus { StatusId = statusId },
            new FiltraRenegociacaoPorData
            {
                DataDeInicio = new DateTime(2026, 5, 1),
                DataDeTermino = new DateTime(2026, 5, 31)
            }
        ];

        var objetosDoBanco = _repositorio.ObterPor(filtros);

        Assert.Single(objetosDoBanco);
        Assert.Equal("Terceira renegociação", objetosDoBanco.First().Observacao);
    }

    [Fact]
    public void Deve_ignorar_filtro_sem_expressao()
    {
        Preparar();

        // With no setup, the mock's ObterExpressaoParaFiltro returns null, so the repository has
        // to skip that filter and apply only the partner filter.
        var filtroSemExpressao = new Mock<IFiltroRenegociacao>();

        var objetosDoBanco = _repositorio.ObterPor(
        [
            filtroSemExpressao.Object,
            new FiltraRenegociacaoPorParceiroId { ParceiroId = "C002" }
        ]);

        Assert.Single(objetosDoBanco);
        Assert.Equal("Parceiro Dois", objetosDoBanco.First().NomeParceiro);
    }

    [Fact]
    public void Deve_obter_todas_quando_nao_houver_filtro_aplicavel()
    {
        Preparar();

        // Called with no filters at all, the repository is expected to return every seeded row,
        // three in the standard seed set.
        var quantidade = _repositorio.ObterPor().Count;

        Assert.Equal(3, quantidade);
    }

    [Fact]
    public void Deve_obter_renegociacoes_pelos_codigos_e_status()
    {
        Preparar();
        // Codes of every seeded row are passed, so only the status argument narrows the result;
        // two of the three seeded rows are approved.
        var codigos = _banco.ObterTodos<Renegociacao>(_bancoDoAddon).Select(x => x.Codigo).ToList();
        var status = StatusRenegociacaoEnum.Aprovada;

        var objetosDoBanco = _repositorio.ObterPor(codigos, status);

        Assert.Equal(2, objetosDoBanco.Count);
    }

    [Fact]
    public void Deve_obter_renegociacao_pelo_codigo()
    {
        Preparar();
        // The expected row is read straight from the table by partner and observation, so its code
        // is whatever the database generated on insert.
        var objetoEsperado = _banco.ObterPor<Renegociacao>(x => x.CodigoParceiro == "C001" && x.Observacao == "Primeira renegociação", _bancoDoAddon);

        var objetoDoBanco = _repositorio.ObterPor(objetoEsperado.Codigo);

        ValidarRenegociacao(objetoEsperado, objetoDoBanco);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_renegociacao_nao_existir()
    {
        Preparar();

        // 999 is not among the seeded codes; a missing code yields null instead of an exception.
        var objetoDoBanco = _repositorio.ObterPor(999);

        Assert.Null(objetoDoBanco);
    }

    [Fact]
    public void Deve_adicionar_renegociacao()
    {
        // Only clears the table, so the new row is the only one present when it is read back.
        Limpar();
        var renegociacao = new Renegociacao
        {
            EmpresaId = 9,
            FilialId = 1,
            CodigoParceiro = "C009",
            Data = new DateTime(2026, 8, 14),
            DataVencimentoProposta = new DateTime(2026, 9, 14),
            StatusId = 2,
            Observacao = "Nova renegociação"
        };

        var codigo = _repositorio.Adicionar(renegociacao);

        // A positive code means the repository returned the key generated for the inserted row.
        Assert.True(codigo > 0);
        var observacao = _banco.ObterPor<Renegociacao>(x => x.Codigo == codigo, _bancoDoAddon).Observacao;
        Assert.Equal("Nova renegociação", observacao);
    }

    [Fact]
    public void Deve_atualizar_renegociacao()
    {
        Preparar();
        var renegociacao = _banco.ObterPor<Renegociacao>(x => x.Observacao == "Primeira renegociação", _bancoDoAddon);
        renegociacao.Observacao = "Atualizada";

        _repositorio.Atualizar(renegociacao);

        // Reread from the database so the assertion checks the stored value, not the edited
        // in-memory object.
        var observacao = _banco.ObterPor<Renegociacao>(x => x.Codigo == renegociacao.Codigo, _bancoDoAddon).Observacao;
        Assert.Equal("Atualizada", observacao);
    }

    [Fact]
    public void Deve_atualizar_lista_de_renegociacoes()
    {
        Preparar();
        // Any two seeded rows are edited; the third is left unchanged.
        var renegociacoes = _banco.ObterTodos<Renegociacao>(_bancoDoAddon).Take(2).ToList();
        renegociacoes.ForEach(x => x.Observacao = "Atualizada em lote");

        _repositorio.Atualizar(renegociacoes);

        var codigosAtualizados = renegociacoes.Select(x => x.Codigo).ToList();
        // Only the rows passed to Atualizar are reread, so the third row's observation does not
        // affect the assertion.
        var observacoes = _banco.ObterTodos<Renegociacao>(_bancoDoAddon)
            .Where(x => codigosAtualizados.Contains(x.Codigo))
            .Select(x => x.Observacao);
        Assert.All(observacoes, observacao => Assert.Equal("Atualizada em lote", observacao));
    }

    [Fact]
    public void Deve_remover_renegociacao_pelo_codigo()
    {
        Preparar();
        // Code of an existing row, so a null on rereading shows the delete took effect.
        var codigo = _banco.ObterTodos<Renegociacao>(_bancoDoAddon).First().Codigo;

        _repositorio.RemoverPor(codigo);

        var objetoDoBanco = _banco.ObterPor<Renegociacao>(x => x.Codigo == codigo, _bancoDoAddon);
        Assert.Null(objetoDoBanco);
    }

    [Fact]
    public void Deve_remover_renegociacao_informada()
    {
        Preparar();
        var renegociacao = _banco.ObterTodos<Renegociacao>(_bancoDoAddon).First();

        // Same check as the previous test, but through the overload that takes the entity instead
        // of its code.
        _repositorio.RemoverPor(renegociacao);

        var objetoDoBanco = _banco.ObterPor<Renegociacao>(x => x.Codigo == renegociacao.Codigo, _bancoDoAddon);
        Assert.Null(objetoDoBanco);
    }

    [Fact]
    public void Deve_obter_campos_da_renegociacao_e_da_empresa()
    {
        // No seeding, since only key names are checked; false adds company fields such as
        // NomeDaEmpresa and BancoDeDados, and Propostas is expected to stay out.
        var campos = _repositorio.ObterCampos(null, false);

        Assert.Contains(campos, x => x.Key == "Observacao");
        Assert.Contains(campos, x => x.Key == "NomeDaEmpresa");
        Assert.Contains(campos, x => x.Key == "BancoDeDados");
        Assert.DoesNotContain(campos, x => x.Key == "Propostas");
    }

    [Fact]
    public void Deve_obter_somente_campos_da_renegociacao()
    {
        // True keeps the result to renegotiation fields only, so no company key appears.
        var campos = _repositorio.ObterCampos(null, true);

        Assert.Contains(campos, x => x.Key == "Observacao");
        Assert.DoesNotContain(campos, x => x.Key == "NomeDaEmpresa");
    }

    [Fact]
    public void Deve_obter_valores_da_renegociacao_e_da_empresa()
    {
        var objeto = new Renegociacao { Observacao = "Valor da renegociação" };
        var objetoDaEmpresaLocal = new EmpresaLocal { NomeDaEmpresa = "Empresa teste", BancoDeDados = "TestDb" };

        // Values are keyed by field name, with the company's values merged in because the flag is
        // false.
        var campos = _repositorio.ObterCamposDaRenegociacaoEValor(objeto, objetoDaEmpresaLocal, false);

        Assert.Equal("Valor da renegociação", campos["Observacao"]);
        Assert.Equal("Empresa teste", campos["NomeDaEmpresa"]);
        Assert.Equal("TestDb", campos["BancoDeDados"]);
    }

    [Fact]
    public void Deve_obter_somente_valores_da_renegociacao()
    {
        var objeto = new Renegociacao { Observacao = "Somente renegociação" };
        // The company has a name set, so its absence from the result shows that the true flag
        // drops company values.
        var objetoDaEmpresaLocal = new EmpresaLocal { NomeDaEmpresa = "Não incluir" };

        var campos = _repositorio.ObterCamposDaRenegociacaoEValor(objeto, objetoDaEmpresaLocal, true);

        Assert.Equal("Somente renegociação", campos["Observacao"]);
        Assert.DoesNotContain("NomeDaEmpresa", campos.Keys);
    }

    [Fact]
    public void Deve_identificar_renegociacao_em_aberto_da_empresa_logada()
    {
        // Seeds one company row for the configured company database and one renegotiation with the
        // given status; EmAndamento counts as open.
        PrepararRenegociacaoEmAberto((int)StatusRenegociacaoEnum.EmAndamento);

        bool existe = _repositorio.ExisteRenegociacaoEmAberto();

        Assert.True(existe);
    }

    [Fact]
    public void Deve_identificar_quando_nao_existe_renegociacao_em_aberto_da_empresa_logada()
    {
        // Same setup with Aprovada status, which the repository must not count as open.
        PrepararRenegociacaoEmAberto((int)StatusRenegociacaoEnum.Aprovada);

        bool existe = _repositorio.ExisteRenegociacaoEmAberto();

        Assert.False(existe);
    }

    [Fact]
    public void Deve_atender_ao_filtro_por_ids()
    {
        var filtro = new FiltraRenegociacaoPorIds { RenegociacaoIds = [1] };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        // Compiling and invoking the expression tests its logic in memory, without the database
        // translating it to a query.
        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_por_empresa()
    {
        // 2 is the EmpresaId of the fixed in-memory renegotiation; each filter test below likewise
        // uses a value taken from that object.
        var filtro = new FiltraRenegociacaoPorEmpresaId { EmpresaIds = [2] };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_por_filial()
    {
        var filtro = new FiltraRenegociacaoPorFilialId { FilialId = 3 };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_por_parceiro()
    {
        var filtro = new FiltraRenegociacaoPorParceiroId { ParceiroId = "C001" };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_por_status()
    {
        var filtro = new FiltraRenegociacaoPorStatus { StatusId = 4 };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_por_intervalo_de_data()
    {
        // The bounds are 9 and 11 August 2026, around the object's date of 10 August.
        var filtro = new FiltraRenegociacaoPorData
        {
            DataDeInicio = DataDoFiltro.AddDays(-1),
            DataDeTermino = DataDoFiltro.AddDays(1)
        };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_somente_por_data_de_termino()
    {
        // With only an end date, the expression must still be built and accept any earlier date.
        var filtro = new FiltraRenegociacaoPorData { DataDeTermino = DataDoFiltro.AddDays(1) };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_atender_ao_filtro_somente_por_data_de_inicio()
    {
        // With only a start date, the expression must accept any later date.
        var filtro = new FiltraRenegociacaoPorData { DataDeInicio = DataDoFiltro.AddDays(-1) };
        Renegociacao objetoDoBanco = ObterRenegociacaoParaFiltro();

        var atendeAFiltro = filtro.ObterExpressaoParaFiltro().Compile().Invoke(objetoDoBanco);

        Assert.True(atendeAFiltro);
    }

    [Fact]
    public void Deve_retornar_filtro_de_data_nulo_quando_as_datas_nao_forem_informadas()
    {
        // With neither date set, ObterExpressaoParaFiltro returns null, the case the repository
        // skips when a filter has no expression.
        var filtro = new FiltraRenegociacaoPorData();

        var expressao = filtro.ObterExpressaoParaFiltro();

        Assert.Null(expressao);
    }

    /// <summary>
    /// Each value matches one filter test: code 1, company 2, branch 3, partner C001, status 4, and
    /// DataDoFiltro as the date.
    /// </summary>
    private static Renegociacao ObterRenegociacaoParaFiltro()
    {
        return new Renegociacao
        {
            Codigo = 1,
            EmpresaId = 2,
            FilialId = 3,
            CodigoParceiro = "C001",
            StatusId = 4,
            Data = DataDoFiltro
        };
    }

    /// <summary>
    /// Compares field by field, so a column the repository fails to map shows up as the field that
    /// differs.
    /// </summary>
    private void ValidarRenegociacao(Renegociacao? objetoEsperado, Renegociacao? objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
        Assert.Equal(objetoEsperado.EmpresaId, objetoDoBanco.EmpresaId);
        Assert.Equal(objetoEsperado.CodigoParceiro, objetoDoBanco.CodigoParceiro);
        Assert.Equal(objetoEsperado.NomeParceiro, objetoDoBanco.NomeParceiro);
        Assert.Equal(objetoEsperado.Data, objetoDoBanco.Data);
        Assert.Equal(objetoEsperado.DataVencimentoProposta, objetoDoBanco.DataVencimentoProposta);
        Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
        Assert.Equal(objetoEsperado.ValorTotalRenegociado, objetoDoBanco.ValorTotalRenegociado);
        Assert.Equal(objetoEsperado.QuantidadeParcela, objetoDoBanco.QuantidadeParcela);
        Assert.Equal(objetoEsperado.PercentualTaxa, objetoDoBanco.PercentualTaxa);
        Assert.Equal(objetoEsperado.PercentualMulta, objetoDoBanco.PercentualMulta);
        Assert.Equal(objetoEsperado.PercentualJuros, objetoDoBanco.PercentualJuros);
        Assert.Equal(objetoEsperado.PercentualDesconto, objetoDoBanco.PercentualDesconto);
        Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
        Assert.Equal(objetoEsperado.StatusId, objetoDoBanco.StatusId);
        Assert.Equal(objetoEsperado.QuantidadeAssinaturas, objetoDoBanco.QuantidadeAssinaturas);
        Assert.Equal(objetoEsperado.DiasIntervaloParcela, objetoDoBanco.DiasIntervaloParcela);
        Assert.Equal(objetoEsperado.CodigoVendedor, objetoDoBanco.CodigoVendedor);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.ValorTotalParcelas, objetoDoBanco.ValorTotalParcelas);
        Assert.Equal(objetoEsperado.ValorTotalTaxa, objetoDoBanco.ValorTotalTaxa);
        Assert.Equal(objetoEsperado.ValorTotalMulta, objetoDoBanco.ValorTotalMulta);
        Assert.Equal(objetoEsperado.ValorTotalJuros, objetoDoBanco.ValorTotalJuros);
        Assert.Equal(objetoEsperado.ValorTotalDesconto, objetoDoBanco.ValorTotalDesconto);
        Assert.Equal(objetoEsperado.CodigoContaAReceber, objetoDoBanco.CodigoContaAReceber);
        Assert.Equal(objetoEsperado.ReconciliacaoId, objetoDoBanco.ReconciliacaoId);
        Assert.Equal(objetoEsperado.Comentario, objetoDoBanco.Comentario);
        Assert.Equal(objetoEsperado.ContaControle, objetoDoBanco.ContaControle);
        Assert.Equal(objetoEsperado.ContaControleNome, objetoDoBanco.ContaControleNome);
    }

    private void Preparar()
    {
        Limpar();
        // Inserts the whole standard seed list in a single call after the table has been emptied.
        _banco.Inserir(Tabela, DadosDeRenegociacaoParaTeste.ObterRenegociacoesParaTeste(), _bancoDoAddon);
    }

    private void PrepararRenegociacaoEmAberto(int statusId)
    {
        Limpar();
        // The company table is emptied too, so the single company row below is the only one
        // present.
        _banco.LimparTabela(TabelaEmpresas, _bancoDoAddon);
        // Only the first company from the seed helper is inserted, tied to the configured company
        // database.
        _banco.Inserir(TabelaEmpresas, DadosDeEmpresaLocalParaTeste.ObterEmpresaParaTeste(_conexaoStringBanco.CompanyDb, "Empresa teste").First(), _bancoDoAddon);
        // One renegotiation for company 1, branch 1, partner C001, with the status under test.
        var renegociacao = DadosDeRenegociacaoParaTeste.ObterRenegociacao(1, 1, "C001", "Parceiro Um", observacao: "Primeira renegociação", statusId: statusId);
        _banco.Inserir(Tabela, renegociacao, _bancoDoAddon);
    }

    private void Limpar()
    {
        // Empties only the renegotiation table; the company table is left as it is.
        _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
