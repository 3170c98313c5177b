/*
 * Integration tests for the ITodasAsCustodiaDeChequeRetornoOcorrencia repository, covering reading
 * by retorno, inserting, updating, removing given records and removing by retorno ids. Each test
 * starts from a known table state. Preparar clears IV_IB_CustodiaDeChequeRetornoOcorrencia and
 * inserts the seed occurrences, while Limpar only clears it for tests that build their own row.
 * After the repository call, results are checked by reading the table straight through
 * IBancoDeDadosParaTeste in the addon database. ValidarCamposDaOcorrencia holds the expected field
 * values of the seeded cheque 1001.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

/// <summary>
/// Tests in this named collection run one after another, which matters because every test here
/// clears the shared table.
/// </summary>
[CollectionAttribute("TestesMigracoesERepositorios")]
public class TestesDoRepositorioCustodiaDeChequeRetornoOcorrencia
{
    #region Propriedades
    private const string Tabela = "IV_IB_CustodiaDeChequeRetornoOcorrencia";
    /// <summary>
    /// The seed is expected to hold two occurrences with RetornoId 1 and at least one with
    /// RetornoId 2, and later tests use the literals 1 and 2 for these same values.
    /// </summary>
    private const int RetornoIdParaTeste = 1;
    private const int RetornoIdParaRemocao = 2;
    private readonly ITodasAsCustodiaDeChequeRetornoOcorrencia _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;
    #endregion

    #region Construtor
    public TestesDoRepositorioCustodiaDeChequeRetornoOcorrencia(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsCustodiaDeChequeRetornoOcorrencia>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Name of the addon database, passed to every IBancoDeDadosParaTeste call.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }
    #endregion

    #region Métodos Públicos
    [FactAttribute]
    public void Deve_obter_ocorrencias_pelo_retorno()
    {
        Preparar();

        var lista = _repositorio.ObterPor(RetornoIdParaTeste);

        // No order is asserted for the repository result, so cheque numbers are sorted before
        // comparing, and this also proves exactly two rows came back for RetornoId 1.
        Assert.Equal([1001, 1002], lista.Select(x => x.NumeroDoCheque).OrderBy(x => x));
        // Assert.Single with a predicate also fails if cheque 1001 appears twice, and it returns
        // that row for the field checks.
        var ocorrencia = Assert.Single(lista, x => x.NumeroDoCheque == 1001);
        ValidarCamposDaOcorrencia(ocorrencia);
    }

    [FactAttribute]
    public void Deve_incluir_ocorrencia()
    {
        Limpar();
        var ocorrencia = DadosDeCustodiaDeChequeParaTeste.ObterOcorrenciaDeRetorno(retornoId: 9, status: CustodiaDeChequeStatusEnum.Recebido);

        _repositorio.Incluir([ocorrencia]);

        // With the table emptied by Limpar, the read by RetornoId 9 can only return the row the
        // repository just inserted.
        var salvo = _banco.ObterPor<CustodiaDeChequeRetornoOcorrencia>(x => x.RetornoId == ocorrencia.RetornoId, _bancoDoAddon);
        Assert.Equal(ocorrencia.OcorrenciaCodigo, salvo.OcorrenciaCodigo);
        Assert.Equal(ocorrencia.OcorrenciaDescricao, salvo.OcorrenciaDescricao);
    }

    [FactAttribute]
    public void Deve_atualizar_ocorrencia()
    {
        Limpar();
        var ocorrencia = DadosDeCustodiaDeChequeParaTeste.ObterOcorrenciaDeRetorno(retornoId: 9, status: CustodiaDeChequeStatusEnum.Recebido);
        // The row is inserted from a dictionary holding only the listed columns, then read back so
        // the update works on a record carrying the Codigo stored in the table.
        _banco.Inserir(Tabela, ObterDicionarioDaOcorrencia(ocorrencia), _bancoDoAddon);
        var salva = _banco.ObterPor<CustodiaDeChequeRetornoOcorrencia>(x => x.RetornoId == 9, _bancoDoAddon);
        salva.OcorrenciaDescricao = "Atualizada";

        _repositorio.Atualizar([salva]);

        // The read is by Codigo, so the test checks that the existing row itself now has the new
        // description.
        var consulta = _banco.ObterPor<CustodiaDeChequeRetornoOcorrencia>(x => x.Codigo == salva.Codigo, _bancoDoAddon);
        Assert.Equal("Atualizada", consulta.OcorrenciaDescricao);
    }

    [FactAttribute]
    public void Deve_remover_ocorrencia_informada()
    {
        Preparar();
        // This picks a seeded row of RetornoId 2, and removal is then checked by its Codigo, so
        // other rows of the same retorno do not affect the result.
        var ocorrencia = _banco.ObterPor<CustodiaDeChequeRetornoOcorrencia>(x => x.RetornoId == RetornoIdParaRemocao, _bancoDoAddon);

        _repositorio.Remover([ocorrencia]);

        var consulta = _banco.ObterPor<CustodiaDeChequeRetornoOcorrencia>(x => x.Codigo == ocorrencia.Codigo, _bancoDoAddon);
        Assert.Null(consulta);
    }

    [FactAttribute]
    public void Deve_remover_ocorrencias_pelos_retornos()
    {
        Preparar();

        // The argument is a collection of retorno ids, not records, and 1 is the same value as
        // RetornoIdParaTeste.
        _repositorio.Remover([1]);

        Assert.DoesNotContain(_banco.ObterTodos<CustodiaDeChequeRetornoOcorrencia>(_bancoDoAddon), x => x.RetornoId == 1);
        // Checking that RetornoId 2 rows remain shows removal is limited to the given ids rather
        // than clearing the table.
        Assert.Contains(_banco.ObterTodos<CustodiaDeChequeRetornoOcorrencia>(_bancoDoAddon), x => x.RetornoId == 2);
    }
    #endregion

    #region Métodos Privados
    private void Preparar()
    {
        Limpar();

        foreach (var ocorrencia in DadosDeCustodiaDeChequeParaTeste.ObterOcorrenciasDeRetorno())
            _banco.Inserir(Tabela, ocorrencia, _bancoDoAddon);
    }

    /// <summary>
    /// Used alone by tests that create their own row, so no seed rows interfere with their lookups
    /// by RetornoId 9.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);


    /// <summary>
    /// Keys come from nameof, so a property rename keeps them in step, and properties not listed,
    /// such as Codigo, DataCheque or Processado, are not sent in the insert.
    /// </summary>
    static Dictionary<string, object> ObterDicionarioDaOcorrencia(CustodiaDeChequeRetornoOcorrencia ocorrencia)
    {
        return new Dictionary<string, object>
        {
            [nameof(CustodiaDeChequeRetornoOcorrencia.RetornoId)] = ocorrencia.RetornoId,
            [nameof(CustodiaDeChequeRetornoOcorrencia.Status)] = ocorrencia.Status,
            [nameof(CustodiaDeChequeRetornoOcorrencia.OcorrenciaCodigo)] = ocorrencia.OcorrenciaCodigo,
            [nameof(CustodiaDeChequeRetornoOcorrencia.DataOcorrencia)] = ocorrencia.DataOcorrencia,
            [nameof(CustodiaDeChequeRetornoOcorrencia.Banco)] = ocorrencia.Banco,
            [nameof(CustodiaDeChequeRetornoOcorrencia.Agencia)] = ocorrencia.Agencia,
            [nameof(CustodiaDeChequeRetornoOcorrencia.ContaBancaria)] = ocorrencia.ContaBancaria,
            [nameof(CustodiaDeChequeRetornoOcorrencia.ChequeId)] = ocorrencia.ChequeId,
            [nameof(CustodiaDeChequeRetornoOcorrencia.NumeroDoCheque)] = ocorrencia.NumeroDoCheque,
            [nameof(CustodiaDeChequeRetornoOcorrencia.CodigoCheque)] = ocorrencia.CodigoCheque,
            [nameof(CustodiaDeChequeRetornoOcorrencia.ValorCheque)] = ocorrencia.ValorCheque,
            [nameof(CustodiaDeChequeRetornoOcorrencia.Identificado)] = ocorrencia.Identificado,
            [nameof(CustodiaDeChequeRetornoOcorrencia.ParceiroCodigo)] = ocorrencia.ParceiroCodigo,
            [nameof(CustodiaDeChequeRetornoOcorrencia.ParceiroNome)] = ocorrencia.ParceiroNome,
            [nameof(CustodiaDeChequeRetornoOcorrencia.OcorrenciaDescricao)] = ocorrencia.OcorrenciaDescricao,
            [nameof(CustodiaDeChequeRetornoOcorrencia.OcorrenciaNome)] = ocorrencia.OcorrenciaNome,
            [nameof(CustodiaDeChequeRetornoOcorrencia.LogDoProcessamento)] = ocorrencia.LogDoProcessamento
        };
    }

    /// <summary>
    /// Expected values of the seeded occurrence for cheque 1001 in RetornoId 1, which must change
    /// together with the seed data.
    /// </summary>
    static void ValidarCamposDaOcorrencia(CustodiaDeChequeRetornoOcorrencia ocorrencia)
    {
        Assert.True(ocorrencia.Codigo > 0);
        // Status is held as an int, so the enum is cast for the comparison.
        Assert.Equal((int)CustodiaDeChequeStatusEnum.Recebido, ocorrencia.Status);
        Assert.Equal("01", ocorrencia.OcorrenciaCodigo);
        Assert.Equal(new DateTime(2026, 8, 10), ocorrencia.DataOcorrencia);
        Assert.Equal(new DateTime(2026, 8, 9), ocorrencia.DataCheque);
        Assert.Equal(new DateTime(2026, 8, 11), ocorrencia.DataCredito);
        Assert.False(ocorrencia.EhPreDatado);
        Assert.Equal("001", ocorrencia.Banco);
        Assert.Equal("1234", ocorrencia.Agencia);
        Assert.Equal("12345-6", ocorrencia.ContaBancaria);
        Assert.Equal(1001, ocorrencia.ChequeId);
        Assert.Equal(1001, ocorrencia.NumeroDoCheque);
        Assert.Equal(1001, ocorrencia.CodigoCheque);
        Assert.Equal(100m, ocorrencia.ValorCheque);
        Assert.Equal(1m, ocorrencia.ValorJuros);
        Assert.Equal(0m, ocorrencia.ValorIof);
        Assert.Equal(0m, ocorrencia.ValorOutrasTaxas);
        Assert.True(ocorrencia.Identificado);
        Assert.Equal("C0001", ocorrencia.ParceiroCodigo);
        Assert.Equal("Parceiro teste", ocorrencia.ParceiroNome);
        Assert.False(ocorrencia.Processado);
        Assert.Equal("Entrada confirmada", ocorrencia.OcorrenciaDescricao);
        Assert.Equal("Entrada confirmada", ocorrencia.OcorrenciaNome);
        // LogDoProcessamento must come back as an empty string, not null.
        Assert.Equal(string.Empty, ocorrencia.LogDoProcessamento);
        Assert.Equal(0, ocorrencia.DepositoId);
        Assert.Equal(1, ocorrencia.RetornoId);
    }
    #endregion
}
