/*
 * Tests the repository that reads SAP journal entry lines, using two setups. Some tests build the
 * repository with MontarRepositorioComDiApi over a mocked ICompany and a mocked
 * ITiposDeConexaoComBancoDeDados, then check either the mapped line or the SQL text handed to the
 * recordset. Other tests use the repository resolved from the fixture: they first fill the OJDT
 * and JDT1 tables with SemearLancamentosELinhas, then query by transactions, by line with user
 * fields, by account and dates, by documents, or by account list and period. Every test in the
 * "TestesMigracoesERepositorios" collection shares one database, and xUnit runs tests in the same
 * collection one after another, so each seeded test clears and refills both tables before
 * querying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

[CollectionAttribute("TestesMigracoesERepositorios")]
public partial class TesteTodosOsLancamentoContabilLinhaDoSap
{
    /// <summary>
    /// Journal entry header table. Seeding clears it and inserts four headers into it.
    /// </summary>
    private const string TabelaDoLancamentoContabil = "OJDT";
    /// <summary>
    /// Journal entry line table. Seeding fills it with five lines. Its name is also expected in the
    /// error text when the query runs against a database that lacks the SAP tables.
    /// </summary>
    private const string TabelaDaLinhaDoLancamentoContabil = "JDT1";
    /// <summary>
    /// SQL Server hint that the generated query must contain only when the connection is not HANA.
    /// </summary>
    private const string TrechoDeLeituraSemBloqueio = "with(nolock)";
    /// <summary>
    /// Two-dot separator in the database..table form, which leaves out the schema. The SQL Server
    /// test checks for it after the quoted company database name.
    /// </summary>
    private const string SeparadorDeSchemaOmitidoDoSqlServer = "..";
    /// <summary>
    /// User field requested from the line of transaction 9001. The seeded data holds "COB-9001" in
    /// it.
    /// </summary>
    private const string CampoDeUsuarioDeInformacaoDeCobranca = "U_InformacaoCobranca";
    private const int QuantidadeDeLinhasDaContaDoBancoNoPeriodo = 3;
    /// <summary>
    /// One less than the count above, because the line of transaction 9001 sits on the start date
    /// and is dropped when the start date is used as the lower bound.
    /// </summary>
    private const int QuantidadeDeLinhasRestantesAoExcluirALinhaDaDataInicial = 2;
    /// <summary>
    /// Lower bound for the period query that expects all three lines of account 1.1.01.001.
    /// </summary>
    private static readonly DateTime DataAnteriorAoLancamentoLiquidado = new(2026, 3, 9);
    /// <summary>
    /// Upper bound shared by both period queries. The seeded lines counted above lie before it.
    /// </summary>
    private static readonly DateTime DataPosteriorAoLancamentoEstornado = new(2026, 3, 31);
    private readonly TodosOsLancamentoContabilLinhaDoSap _todosOsLancamentoContabilLinhaDoSap;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDadosDaEmpresa;
    private readonly string _bancoDeDadosSemAsTabelasDoSap;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly MapeamentoCache _mapeamentoCache;

    /// <summary>
    /// Resolves everything from the shared fixture provider. Migrations run first so that the
    /// tables exist before any repository or seeding call touches them.
    /// </summary>
    public TesteTodosOsLancamentoContabilLinhaDoSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsLancamentoContabilLinhaDoSap = fixture.Provider.GetRequiredService<TodosOsLancamentoContabilLinhaDoSap>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

        // CompanyDb is the database that holds the SAP tables and the seeded rows.
        _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        // The add-on database lacks the SAP tables. Tests point an EmpresaLocal at it to show
        // which overloads honour the local company and which ignore it.
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
        _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
        _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
        _todasAsTemplateDeString = fixture.Provider.GetRequiredService<ITodasAsTemplateDeString>();
        _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_transacao_contabil_pela_di_api()
    {
        // Recordset field values as the DI API would return them for one debit line, paired with
        // the domain object they should map to.
        var camposDoRecordsetDaLinha = DadosDeLancamentoContabilLinhaParaTeste.ObterCamposDoRecordsetDaLinhaDeDebito();
        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoComoDevolvidaPelaDiApi();

        var company = new Mock<ICompany>();
        var tiposDeConexaoComBancoDeDados = new Mock<ITiposDeConexaoComBancoDeDados>();
        // The mocked recordset yields exactly one record, so a single mapped line is expected.
        ConfigurarRecordsetComUmRegistro(company, camposDoRecordsetDaLinha);
        var todosOsLancamentoContabilLinha = MontarRepositorioComDiApi(company, tiposDeConexaoComBancoDeDados);

        // Transaction 9001 with no local company. This overload takes its data from the mocked DI
        // API recordset, not from the seeded tables.
        var objetoDoBanco = todosOsLancamentoContabilLinha.ObterPor(9001, null);

        Assert.Single(objetoDoBanco);
        ValidarLancamentoContabilLinha(linhaEsperada, objetoDoBanco.First());
    }

    [Fact]
    public void Deve_montar_a_consulta_de_linhas_com_leitura_sem_bloqueio_no_sql_server()
    {
        // The recordset is empty here. Only the SQL text captured by ConfigurarRecordsetVazio is
        // checked.
        var company = new Mock<ICompany>();
        var tiposDeConexaoComBancoDeDados = new Mock<ITiposDeConexaoComBancoDeDados>();
        tiposDeConexaoComBancoDeDados.Setup(x => x.IsHana()).Returns(false);
        // consultaExecutada accumulates the query passed to the recordset, so it is read with
        // ToString after the call.
        var consultaExecutada = ConfigurarRecordsetVazio(company);
        var todosOsLancamentoContabilLinha = MontarRepositorioComDiApi(company, tiposDeConexaoComBancoDeDados);

        todosOsLancamentoContabilLinha.ObterPor(9001, null);

        Assert.Contains(TrechoDeLeituraSemBloqueio, consultaExecutada.ToString());
        // On SQL Server the company database name is quoted and qualifies the tables with the
        // two-dot form.
        Assert.Contains("\"" + _bancoDeDadosDaEmpresa + "\"..", consultaExecutada.ToString());
    }

    [Fact]
    public void Deve_montar_a_consulta_de_linhas_sem_leitura_sem_bloqueio_no_hana()
    {
        var company = new Mock<ICompany>();
        var tiposDeConexaoComBancoDeDados = new Mock<ITiposDeConexaoComBancoDeDados>();
        // With IsHana true, neither the lock hint nor the quoted two-dot database prefix may
        // appear.
        tiposDeConexaoComBancoDeDados.Setup(x => x.IsHana()).Returns(true);
        var consultaExecutada = ConfigurarRecordsetVazio(company);
        var todosOsLancamentoContabilLinha = MontarRepositorioComDiApi(company, tiposDeConexaoComBancoDeDados);

        todosOsLancamentoContabilLinha.ObterPor(9001, null);

        Assert.DoesNotContain(TrechoDeLeituraSemBloqueio, consultaExecutada.ToString());
        Assert.DoesNotContain("\"" + _bancoDeDadosDaEmpresa + "\"..", consultaExecutada.ToString());
    }

    [Fact]
    public void Deve_ignorar_a_empresa_local_informada_ao_obter_as_linhas_de_uma_transacao_pela_di_api()
    {
        // Local company pointing at the add-on database, which has no SAP tables.
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);

        var company = new Mock<ICompany>();
        var tiposDeConexaoComBancoDeDados = new Mock<ITiposDeConexaoComBancoDeDados>();
        var consultaExecutada = ConfigurarRecordsetVazio(company);
        var todosOsLancamentoContabilLinha = MontarRepositorioComDiApi(company, tiposDeConexaoComBancoDeDados);

        // If the local company were used, the query would name the add-on database. An empty
        // recordset yields an empty list rather than an error.
        var linhas = todosOsLancamentoContabilLinha.ObterPor(9001, empresaLocal);

        Assert.Empty(linhas);
        // Proves the DI API overload builds its SQL without the database of the EmpresaLocal it
        // was given.
        Assert.DoesNotContain(_bancoDeDadosSemAsTabelasDoSap, consultaExecutada.ToString());
    }

    // obter_por_transacoes
    // ====================
    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_lista_de_transacoes_contabeis()
    {
        SemearLancamentosELinhas();

        // Two seeded transactions. The result must have as many lines as transactions, each
        // belonging to one of them.
        var transacoes = new List<int> { 9002, 9003 };
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(transacoes, null);

        Assert.Equal(transacoes.Count, linhasDoBanco.Count);
        Assert.All(linhasDoBanco, linha => Assert.Contains(linha.TransacaoId, transacoes));
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_as_linhas_de_uma_lista_de_transacoes_vazia()
    {
        SemearLancamentosELinhas();

        // An empty transaction list gives an empty result, with no error from an empty IN-style
        // filter.
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(new List<int>(), null);

        Assert.Empty(linhasDoBanco);
    }

    [Fact]
    public void Deve_estourar_ao_obter_as_linhas_de_uma_lista_de_transacoes_em_banco_sem_as_tabelas_do_sap()
    {
        // Unlike the DI API overload, this list overload uses the local company's database, so
        // pointing it at the add-on database makes the query fail.
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);
        var transacoes = new List<int> { 9001 };

        // Record.Exception captures the failure instead of letting it end the test, so its text
        // can be inspected.
        var erro = Record.Exception(() => _todosOsLancamentoContabilLinhaDoSap.ObterPor(transacoes, empresaLocal));

        Assert.NotNull(erro);
        Assert.Contains(TabelaDaLinhaDoLancamentoContabil, erro.ToString());
    }

    // obter_com_campo_de_usuario
    // ==========================
    [Fact]
    public void Deve_ser_possivel_obter_a_linha_com_o_campo_de_usuario_preenchido()
    {
        SemearLancamentosELinhas();

        // Local company on the company database, where the seeded rows live.
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();
        var linhaDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterComCampoDeUsuario(
            empresaLocal,
            9001,
            0,
            new[] { CampoDeUsuarioDeInformacaoDeCobranca }
        );

        Assert.NotNull(linhaDoBanco);
        ValidarLancamentoContabilLinha(linhaEsperada, linhaDoBanco);
        // CamposDeUsuario is cast to a Dictionary keyed by field name. The requested field carries
        // the seeded value.
        Assert.Equal<object>("COB-9001", ((Dictionary<string, object>)linhaDoBanco.CamposDeUsuario)[CampoDeUsuarioDeInformacaoDeCobranca]);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_com_campo_de_usuario_uma_linha_inexistente()
    {
        SemearLancamentosELinhas();

        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        var linhaDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterComCampoDeUsuario(
            empresaLocal,
            9001,
            99,
            new[] { CampoDeUsuarioDeInformacaoDeCobranca }
        );

        Assert.Null(linhaDoBanco);
    }

    // obter_por_conta_contabil_e_periodo
    // ==================================
    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_conta_contabil_nas_datas_de_referencia()
    {
        SemearLancamentosELinhas();

        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();
        // Account plus a list of reference dates, with the boolean set to false. Only the debit
        // line of the liquidated entry matches.
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            "1.1.01.001",
            new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado },
            false
        );

        Assert.Single(linhasDoBanco);
        ValidarLancamentoContabilLinha(linhaEsperada, linhasDoBanco.First());
    }

    [Fact]
    public void Deve_excluir_a_linha_ja_conciliada_ao_obter_por_conta_contabil_sem_conciliacao()
    {
        SemearLancamentosELinhas();

        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            "2.1.01.001",
            new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado },
            true
        );

        Assert.Empty(linhasDoBanco);
    }

    [Fact]
    public void Deve_excluir_o_lancamento_estornado_e_o_lancamento_de_estorno_ao_obter_por_conta_contabil()
    {
        SemearLancamentosELinhas();

        // On the reference date of the reversed entry, neither the reversed entry's line nor the
        // reversal's line is returned, even with the boolean false.
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            "1.1.01.001",
            new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoEstornado },
            false
        );

        Assert.Empty(linhasDoBanco);
    }

    // obter_por_conta_contabil_documentos_e_periodo
    // =============================================
    [Fact]
    public void Deve_filtrar_pelos_documentos_de_referencia_ao_obter_por_conta_contabil_e_documentos()
    {
        SemearLancamentosELinhas();

        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();
        // Adds a filter on document references. "NF-1001" matches the debit line, so it alone is
        // returned.
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            "1.1.01.001",
            new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado },
            new[] { "NF-1001" },
            false
        );

        Assert.Single(linhasDoBanco);
        ValidarLancamentoContabilLinha(linhaEsperada, linhasDoBanco.First());
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_por_documentos_de_referencia_sem_correspondencia()
    {
        SemearLancamentosELinhas();

        // A reference that no seeded line carries empties the result, even though the account and
        // date match.
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            "1.1.01.001",
            new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado },
            new[] { "NF-0000" },
            false
        );

        Assert.Empty(linhasDoBanco);
    }

    // obter_por_contas_contabeis_e_periodo
    // ====================================
    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_das_contas_contabeis_dentro_do_periodo()
    {
        SemearLancamentosELinhas();

        // The second account has no seeded lines. It shows that one account without rows does not
        // reduce or fail the result.
        var contasContabeis = new List<string> { "1.1.01.001", "9.9.99.999" };
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            contasContabeis,
            DataAnteriorAoLancamentoLiquidado,
            DataPosteriorAoLancamentoEstornado
        );

        // Every returned line must belong to 1.1.01.001. Lines of that account outside the bounds,
        // and lines of other accounts, are left out.
        Assert.Equal(QuantidadeDeLinhasDaContaDoBancoNoPeriodo, linhasDoBanco.Count);
        Assert.All(linhasDoBanco, linha => Assert.Equal("1.1.01.001", linha.ContaContabil));
    }

    [Fact]
    public void Deve_excluir_a_linha_lancada_exatamente_na_data_inicial_do_periodo()
    {
        SemearLancamentosELinhas();

        var contasContabeis = new List<string> { "1.1.01.001" };
        // The start date equals the liquidated entry's reference date. Its line is missing from
        // the result, so the lower bound is exclusive.
        var linhasDoBanco = _todosOsLancamentoContabilLinhaDoSap.ObterPor(
            contasContabeis,
            DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado,
            DataPosteriorAoLancamentoEstornado
        );

        Assert.Equal(QuantidadeDeLinhasRestantesAoExcluirALinhaDaDataInicial, linhasDoBanco.Count);
        // Transaction 9001 is the line dated exactly on the start date.
        Assert.DoesNotContain(linhasDoBanco, linha => linha.TransacaoId == 9001);
    }

    /// <summary>
    /// Builds one mocked recordset Field from an index. The object index is converted to int and
    /// used to look up the field name, then Name and Value come from the dictionary. For example,
    /// index 2 returns the third name and its value. An out-of-range index or a name missing from
    /// the dictionary throws.
    /// </summary>
    private static SAPbobsCOM.Field MontarCampo(List<string> nomesDosCampos, Dictionary<string, object> campos, object indice)
    {
        var nomeDoCampo = nomesDosCampos[Convert.ToInt32(indice)];
        var campo = new Mock<SAPbobsCOM.Field>();
        campo.Setup(x => x.Name).Returns(nomeDoCampo);
        campo.Setup(x => x.Value).Returns(campos[nomeDoCampo]);
        return campo.Object;
    }

    /// <summary>
    /// Clears both tables before inserting, so rows left by earlier tests in the collection cannot
    /// change counts. Four headers (liquidated, reversed, reversal, out of period) are inserted,
    /// then five lines that reference them.
    /// </summary>
    private void SemearLancamentosELinhas()
    {
        _banco.LimparTabela(TabelaDoLancamentoContabil, null);
        _banco.LimparTabela(TabelaDaLinhaDoLancamentoContabil, null);

        // Headers go in before lines, in the same grouping as the lines that follow.
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoLiquidado());
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoEstornado());
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoDeEstorno());
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoForaDoPeriodo());

        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeDebito());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeCredito());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDoLancamentoEstornado());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDoLancamentoDeEstorno());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaForaDoPeriodo());
    }

    /// <summary>
    /// Compares the expected and returned lines field by field, including foreign currency values
    /// and dates. CamposDeUsuario is not compared here, which is why the user field test checks it
    /// separately.
    /// </summary>
    private void ValidarLancamentoContabilLinha(LancamentoContabilLinha objetoEsperado, LancamentoContabilLinha objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
        Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
        Assert.Equal(objetoEsperado.LinhaId, objetoDoBanco.LinhaId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
        Assert.Equal(objetoEsperado.ValorDebito, objetoDoBanco.ValorDebito);
        Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
        Assert.Equal(objetoEsperado.SaldoDebito, objetoDoBanco.SaldoDebito);
        Assert.Equal(objetoEsperado.SaldoCredito, objetoDoBanco.SaldoCredito);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
        Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
        Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
        Assert.Equal(objetoEsperado.CentroDeCusto, objetoDoBanco.CentroDeCusto);
        Assert.Equal(objetoEsperado.CentroDeCusto2, objetoDoBanco.CentroDeCusto2);
        Assert.Equal(objetoEsperado.CentroDeCusto3, objetoDoBanco.CentroDeCusto3);
        Assert.Equal(objetoEsperado.CentroDeCusto4, objetoDoBanco.CentroDeCusto4);
        Assert.Equal(objetoEsperado.CentroDeCusto5, objetoDoBanco.CentroDeCusto5);
        Assert.Equal(objetoEsperado.ExtratoCodigo, objetoDoBanco.ExtratoCodigo);
        Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
        Assert.Equal(objetoEsperado.Natureza, objetoDoBanco.Natureza);
        Assert.Equal(objetoEsperado.ContaContrapartida, objetoDoBanco.ContaContrapartida);
        Assert.Equal(objetoEsperado.LinhaOrigem, objetoDoBanco.LinhaOrigem);
        Assert.Equal(objetoEsperado.Fechado, objetoDoBanco.Fechado);
        Assert.Equal(objetoEsperado.TipoLinha, objetoDoBanco.TipoLinha);
        Assert.Equal(objetoEsperado.Referencia1, objetoDoBanco.Referencia1);
        Assert.Equal(objetoEsperado.Referencia2, objetoDoBanco.Referencia2);
        Assert.Equal(objetoEsperado.Referencia3, objetoDoBanco.Referencia3);
        Assert.Equal(objetoEsperado.InformacaoCobranca, objetoDoBanco.InformacaoCobranca);
        Assert.Equal(objetoEsperado.TipoImposto, objetoDoBanco.TipoImposto);
        Assert.Equal(objetoEsperado.Moeda, objetoDoBanco.Moeda);
        Assert.Equal(objetoEsperado.ValorDebitoEstrangeiro, objetoDoBanco.ValorDebitoEstrangeiro);
        Assert.Equal(objetoEsperado.SaldoEstrangeiro, objetoDoBanco.SaldoEstrangeiro);
        Assert.Equal(objetoEsperado.ValorCreditoEstrangeiro, objetoDoBanco.ValorCreditoEstrangeiro);
    }
}
