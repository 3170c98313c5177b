/*
 * Integration tests for the cheque repository's ObterComCampoDeUsuario overloads against the RCT1
 * table in a test database. The constructor runs all migrations and resolves the repository, a
 * table helper and the company database name from the fixture's provider. Each test clears RCT1,
 * inserts rows from DadosDeSboChequeParaTeste and calls one overload: a single code or a list of
 * codes, with a null, filled or empty EmpresaLocal, and with or without user-field names. It then
 * builds the expected cheque from the same row through ObterChequeEsperado and compares the
 * results field by field in ValidarCheque.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Dominio = MeldeVel.Dominio;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Cheques;

/// <summary>
/// Tests in one xUnit collection never run in parallel with each other. This matters because every
/// test here empties and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboCheque
{
    private readonly Dominio.Sbo.Cheques.ITodosOsSboCheque _todosOsSboCheque;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDados;
    private const string TabelaCheque = "RCT1";
    /// <summary>
    /// The BankCode column is requested as the user-field name, and ObterChequeEsperado also maps
    /// it to NumeroBanco, so one column value is checked both in CamposDeUsuario and in the mapped
    /// field.
    /// </summary>
    private const string CampoDeUsuarioSimulado = "BankCode";

    public TestesTodosOsSboCheque(TesteFixture fixture)
    {
        // xUnit creates a new instance for each test, so the migrations run before every test and
        // the table exists before LimparTabela is called.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todosOsSboCheque =
            fixture.Provider.GetRequiredService<Dominio.Sbo.Cheques.ITodosOsSboCheque>()
            ?? throw new Exception("Serviço ITodosOsSboCheque não encontrado");
        _banco =
            fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
            ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");
        // CompanyDb is later put into EmpresaLocal.BancoDeDados, so the EmpresaLocal tests point
        // at the configured company database and must still find the inserted rows.
        _bancoDeDados =
            fixture.Provider.GetRequiredService<Dominio.ContextoDaAplicacao.IDbConnectionString>().CompanyDb
            ?? throw new Exception("CompanyDb não configurado");
    }

    #region [Métodos de teste - Buscar Cheque]

    #region [Métodos - Par Código]

    #region [CENÁRIO FELIZ - Código com cheque encontrado]

    [Fact]
    public void Deve_ser_possivel_obter_Cheque_pelo_Codigo()
    {
        #region [Arracane]

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste().First();
        // Unboxing with (int) needs the stored value to be a boxed int; a boxed long or a string
        // here throws InvalidCastException.
        var codigo = (int)deParaChequeParaTeste["CheckAbs"];

        var chequeEsperado = ObterChequeEsperado(deParaChequeParaTeste);

        // Clearing before inserting leaves this single row in RCT1, so the lookup cannot match
        // rows left behind by other tests.
        _banco.LimparTabela(TabelaCheque);
        _banco.Inserir(TabelaCheque, deParaChequeParaTeste);

        #endregion

        #region [Ação]

        // Called without user-field names, so only the mapped fields are checked.
        var resultado = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigo);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultado);
        ValidarCheque(chequeEsperado, resultado);

        #endregion
    }

    [Fact]
    public void Deve_ser_possivel_obter_Cheque_pelo_Codigo_informando_a_EmpresaLocal()
    {
        #region [Arracane]

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste().First();
        var codigo = (int)deParaChequeParaTeste["CheckAbs"];

        var chequeEsperado = ObterChequeEsperado(deParaChequeParaTeste);

        // BancoDeDados is set to the configured CompanyDb, so this overload runs with an explicit
        // database name.
        var empresaLocal = new Dominio.CobrancaBancaria.Empresa.EmpresaLocal
        {
            BancoDeDados = _bancoDeDados
        };

        _banco.LimparTabela(TabelaCheque);
        _banco.Inserir(TabelaCheque, deParaChequeParaTeste);

        #endregion

        #region [Ação]

        var resultado = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: empresaLocal, codigo);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultado);
        ValidarCheque(chequeEsperado, resultado);

        #endregion
    }

    [Fact]
    public void Deve_ser_possivel_obter_Cheque_pelo_Codigo_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        #region [Arracane]

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste().First();
        var codigo = (int)deParaChequeParaTeste["CheckAbs"];

        var chequeEsperado = ObterChequeEsperado(deParaChequeParaTeste);

        // EmpresaLocal is passed with BancoDeDados left unset, and the test expects the same
        // cheque as with null or with CompanyDb.
        var empresaLocal = new Dominio.CobrancaBancaria.Empresa.EmpresaLocal();

        _banco.LimparTabela(TabelaCheque);
        _banco.Inserir(TabelaCheque, deParaChequeParaTeste);

        #endregion

        #region [Ação]

        var resultado = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: empresaLocal, codigo);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultado);
        ValidarCheque(chequeEsperado, resultado);

        #endregion
    }

    #endregion

    #region [CENÁRIO INFELIZ - Código sem cheque encontrado]

    [Fact]
    public void Deve_ser_possivel_obter_Cheque_nulo_ao_buscar_por_Codigo_inexistente()
    {
        #region [Arracane]

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste().First();

        _banco.LimparTabela(TabelaCheque);
        _banco.Inserir(TabelaCheque, deParaChequeParaTeste);

        #endregion

        #region [Ação]

        // The test relies on -1 not being the CheckAbs of the inserted row; a missing code must
        // give null, not an exception.
        const int codigo = -1;
        var resultado = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigo);

        #endregion

        #region [Assertivas]

        Assert.Null(resultado);

        #endregion
    }

    #endregion

    #endregion

    #region [Métodos - Par CÓDIGO e CAMPOS DE USUÁRIO]

    [Fact]
    public void Deve_ser_possivel_obter_Cheque_com_Campo_de_Usuario_informado()
    {
        #region [Arracane]

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste().First();
        var codigo = (int)deParaChequeParaTeste["CheckAbs"];

        var chequeEsperado = ObterChequeEsperado(deParaChequeParaTeste);
        var camposDeUsuario = new[] { CampoDeUsuarioSimulado };
        
        // The values are compared as strings, so the check does not depend on the CLR type the
        // repository stores in CamposDeUsuario.
        var valorCampoSuario = deParaChequeParaTeste[CampoDeUsuarioSimulado].ToString();

        _banco.LimparTabela(TabelaCheque);
        _banco.Inserir(TabelaCheque, deParaChequeParaTeste);

        #endregion

        #region [Ação]

        var resultado = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigo, camposDeUsuario);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultado);
        ValidarCheque(chequeEsperado, resultado);
        // The cast assumes CamposDeUsuario holds a Dictionary<string, object>; any other type
        // makes the test fail with InvalidCastException rather than an assertion.
        Assert.Equal(valorCampoSuario, ((Dictionary<string, object>)resultado.CamposDeUsuario)[CampoDeUsuarioSimulado].ToString());

        #endregion
    }

    #endregion

    #endregion

    #region [Métodos - Código PLURAL]

    #region [Métodos - Par Código]

    #region [CENÁRIO FELIZ - Códigos com chegues encontradoa]

    [Fact]
    public void Deve_ser_possivel_obter_Cheques_pelos_Codigos()
    {
        #region [Arracane]

        var dePareChequesParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste();
        var codigos = dePareChequesParaTeste.Select(cheque => (int)cheque["CheckAbs"]).ToList();

        _banco.LimparTabela(TabelaCheque);
        // Every test row is inserted, so the list lookup must return all of them.
        dePareChequesParaTeste.ForEach(cheque => _banco.Inserir(TabelaCheque, cheque));

        #endregion

        #region [Ação]

        var resultados = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigos);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultados);

        // Matching counts together with Single below mean each code appears exactly once, because
        // Single throws if a code is missing or repeated.
        Assert.Equal(dePareChequesParaTeste.Count, resultados.Count);

        foreach (var cheque in dePareChequesParaTeste)
        {
            var chequeEsperado = ObterChequeEsperado(cheque);
            var chequeResultante = resultados.Single(x => x.Codigo == chequeEsperado.Codigo);

            ValidarCheque(chequeEsperado, chequeResultante);
        }

        #endregion
    }

    [Fact]
    public void Deve_ser_possivel_obter_Cheques_pelos_Codigos_informando_a_EmpresaLocal()
    {
        #region [Arracane]

        var dePareChequesParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste();
        var codigos = dePareChequesParaTeste.Select(cheque => (int)cheque["CheckAbs"]).ToList();

        var empresaLocal = new Dominio.CobrancaBancaria.Empresa.EmpresaLocal
        {
            BancoDeDados = _bancoDeDados
        };

        _banco.LimparTabela(TabelaCheque);
        dePareChequesParaTeste.ForEach(cheque => _banco.Inserir(TabelaCheque, cheque));

        #endregion

        #region [Ação]

        var resultados = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: empresaLocal, codigos);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultados);

        Assert.Equal(dePareChequesParaTeste.Count, resultados.Count);

        foreach (var cheque in dePareChequesParaTeste)
        {
            var chequeEsperado = ObterChequeEsperado(cheque);
            var chequeResultante = resultados.Single(x => x.Codigo == chequeEsperado.Codigo);

            ValidarCheque(chequeEsperado, chequeResultante);
        }

        #endregion
    }

    [Fact]
    public void Deve_ser_possivel_obter_Cheques_pelos_Codigos_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
        #region [Arracane]

        var dePareChequesParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste();
        var codigos = dePareChequesParaTeste.Select(cheque => (int)cheque["CheckAbs"]).ToList();

        var empresaLocal = new Dominio.CobrancaBancaria.Empresa.EmpresaLocal();

        _banco.LimparTabela(TabelaCheque);
        dePareChequesParaTeste.ForEach(cheque => _banco.Inserir(TabelaCheque, cheque));

        #endregion

        #region [Ação]

        var resultados = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: empresaLocal, codigos);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultados);

        Assert.Equal(dePareChequesParaTeste.Count, resultados.Count);

        foreach (var cheque in dePareChequesParaTeste)
        {
            var chequeEsperado = ObterChequeEsperado(cheque);
            var chequeResultante = resultados.Single(x => x.Codigo == chequeEsperado.Codigo);

            ValidarCheque(chequeEsperado, chequeResultante);
        }

        #endregion
    }

    #endregion

    #region [CENÁRIO INFELIZ - Códigos sem chegues encontradoa]

    [Fact]
    public void Deve_ser_possivel_obter_lista_vazia_ao_buscar_Cheques_por_Codigos_inexistentes()
    {
        #region [Arracane]

        // Negative codes serve as codes that are absent from the one inserted row.
        var codigosInexistentes = new List<int> { -1, -2 };

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste().First();

        _banco.LimparTabela(TabelaCheque);
        _banco.Inserir(TabelaCheque, deParaChequeParaTeste);

        #endregion

        #region [Ação]

        var resultados = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigosInexistentes);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultados);
        // Assert.Empty comes after NotNull, so the overload must return an empty collection rather
        // than null when no code matches.
        Assert.Empty(resultados);

        #endregion
    }

    #endregion

    #region [CENÁRIO FELIZ COM REGRA - Códigos com chegues encontradoa e TipoDocumento diferentes entre cada cheque]

    [Fact]
    public void Deve_ser_possivel_obter_Cheques_com_TipoDocumento_diferente_agrupados_corretamente()
    {
        #region [Arracane]

        var deParaChequeParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste();
        var codigos = deParaChequeParaTeste.Select(cheque => (int)cheque["CheckAbs"]).ToList();

        // Counts the distinct ObjType values in the test data, which states how many groups the
        // data is meant to produce.
        var tiposDeDocumentoEsperados =
            deParaChequeParaTeste
            .Select(cheque => (int)cheque["ObjType"])
            .Distinct()
            .Count();

        _banco.LimparTabela(TabelaCheque);
        deParaChequeParaTeste.ForEach(cheque => _banco.Inserir(TabelaCheque, cheque));

        #endregion

        #region [Ação]

        var resultados = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigos);

        #endregion

        #region [Assertivas]

        // Guards the data itself: with only one ObjType the grouping check would pass trivially,
        // so exactly 2 types are required.
        Assert.Equal(2, tiposDeDocumentoEsperados);
        Assert.Equal(deParaChequeParaTeste.Count, resultados.Count);

        // TipoDocumento is read from the returned cheques, so this counts what the repository
        // actually produced.
        var tiposDeDocumentoEncontrados = resultados.Select(cheque => cheque.TipoDocumento).Distinct().Count();

        // If grouping by TipoDocumento lost or merged a group, the distinct count of results would
        // fall below 2.
        Assert.Equal(tiposDeDocumentoEsperados, tiposDeDocumentoEncontrados);

        #endregion
    }

    #endregion

    #endregion

    #region [Métodos - PAR Código + CampoDeUsuário]

    [Fact]
    public void Deve_ser_possivel_obter_Cheques_com_Campo_de_Usuario_informado()
    {
        #region [Arracane]

        var dePareChequesParaTeste = DadosDeSboChequeParaTeste.ObterChequesParaTeste();
        var codigos = dePareChequesParaTeste.Select(cheque => (int)cheque["CheckAbs"]).ToList();

        _banco.LimparTabela(TabelaCheque);
        dePareChequesParaTeste.ForEach(cheque => _banco.Inserir(TabelaCheque, cheque));
        var camposDeUsuario = new[] { CampoDeUsuarioSimulado };

        #endregion

        #region [Ação]

        var resultados = _todosOsSboCheque.ObterComCampoDeUsuario(empresaLocal: null, codigos, camposDeUsuario);

        #endregion

        #region [Assertivas]

        Assert.NotNull(resultados);

        // The ! only silences the nullable warning; Assert.NotNull above already stops the test on
        // null.
        Assert.Equal(dePareChequesParaTeste.Count, resultados!.Count);

        foreach (var cheque in dePareChequesParaTeste)
        {
            var chequeEsperado = ObterChequeEsperado(cheque);
            var valorCampoSuario = cheque[CampoDeUsuarioSimulado].ToString();

            var chequeResultante = resultados.Single(x => x.Codigo == chequeEsperado.Codigo);

            ValidarCheque(chequeEsperado, chequeResultante);
            // Each cheque's BankCode value must come back under the same key in its own
            // CamposDeUsuario, not in another row's.
            Assert.Equal(valorCampoSuario, ((Dictionary<string, object>)chequeResultante!.CamposDeUsuario)[CampoDeUsuarioSimulado].ToString());
        }

        #endregion
    }

    #endregion

    #endregion

    #region [Métodos auxiliares]

    /// <summary>
    /// Builds the expected cheque straight from the inserted row. DocumentoId is taken from DocNum,
    /// NumeroCheque from CheckNum, and NumeroBanco from the BankCode column.
    /// </summary>
    private static Dominio.Sbo.Cheques.SboCheque ObterChequeEsperado(Dictionary<string, object> chequeParaTeste)
    {
        // Each (int), (DateTime) and (decimal) cast unboxes the stored value, so the test data
        // must box exactly those types. String fields go through ToString, and a null column value
        // would throw NullReferenceException.
        return new Dominio.Sbo.Cheques.SboCheque
        {
            Codigo = (int)chequeParaTeste["CheckAbs"],
            DocumentoId = (int)chequeParaTeste["DocNum"],
            NumeroCheque = (int)chequeParaTeste["CheckNum"],
            TipoDocumento = (int)chequeParaTeste["ObjType"],
            LinhaId = (int)chequeParaTeste["LineID"],
            DataVencimento = (DateTime)chequeParaTeste["DueDate"],
            PaisBanco = chequeParaTeste["CountryCod"].ToString(),
            NumeroBanco = chequeParaTeste[CampoDeUsuarioSimulado].ToString(),
            Agencia = chequeParaTeste["Branch"].ToString(),
            Conta = chequeParaTeste["AcctNum"].ToString(),
            ContaContabil = chequeParaTeste["CheckAct"].ToString(),
            ValorCheque = (decimal)chequeParaTeste["CheckSum"]
        };
    }

    /// <summary>
    /// Compares the 12 mapped fields one by one so that a failure names the mismatched field.
    /// CamposDeUsuario is not compared here; the tests that request user fields check it
    /// separately.
    /// </summary>
    private void ValidarCheque(
        Dominio.Sbo.Cheques.SboCheque chequeEsperado,
        Dominio.Sbo.Cheques.SboCheque resultado)
    {
        Assert.Equal(chequeEsperado.Codigo, resultado.Codigo);
        Assert.Equal(chequeEsperado.DocumentoId, resultado.DocumentoId);
        Assert.Equal(chequeEsperado.NumeroCheque, resultado.NumeroCheque);
        Assert.Equal(chequeEsperado.TipoDocumento, resultado.TipoDocumento);
        Assert.Equal(chequeEsperado.LinhaId, resultado.LinhaId);
        // DateTime equality compares ticks only, not Kind, so a value read back with a different
        // Kind still passes as long as the ticks match.
        Assert.Equal(chequeEsperado.DataVencimento, resultado.DataVencimento);
        Assert.Equal(chequeEsperado.PaisBanco, resultado.PaisBanco);
        Assert.Equal(chequeEsperado.NumeroBanco, resultado.NumeroBanco);
        Assert.Equal(chequeEsperado.Agencia, resultado.Agencia);
        Assert.Equal(chequeEsperado.Conta, resultado.Conta);
        Assert.Equal(chequeEsperado.ContaContabil, resultado.ContaContabil);
        // Decimal equality ignores scale, so 10.0 and 10.00 count as equal.
        Assert.Equal(chequeEsperado.ValorCheque, resultado.ValorCheque);
    }

    #endregion
}
