/*
 * Integration tests for the repository of per-branch rows attached to an approval administration
 * line, run against a test database through services resolved from the shared fixture. Every test
 * first empties the branch table. It then builds a parent administration and its lines through
 * their own repositories and uses the first line's Codigo as the link. Rows are written either by
 * raw column-keyed inserts through IBancoDeDadosParaTeste or through the repository under test,
 * and read back by the other path. Two overloaded validators compare entity or dictionary
 * expectations with loaded entities field by field.
 */
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao;

/// <summary>
/// xUnit runs the tests of one collection one at a time, so tests that clear and fill the same
/// tables do not interleave.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsAdministracaoAprovacaoLinhaFilial
{
    private readonly ITodasAsAdministracaoAprovacao _todasAsAdministracaoAprovacao;
    private readonly ITodasAsAdministracaoAprovacaoLinha _todasAsAdministracaoAprovacaoLinha;
    private readonly ITodasAsAdministracaoAprovacaoLinhaFilial _todasAsAdministracaoAprovacaoLinhaFilial;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Table names are resolved once through PrefixoDeTabela for the raw LimparTabela and Inserir
    /// calls, which take a table name rather than an entity type.
    /// </summary>
    private static readonly string TabelaAdministracaoAprovacao =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacao");

    private static readonly string TabelaAdministracaoAprovacaoLinhaFilial =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinhaFilial");

    /// <summary>
    /// GetRequiredService throws if a service is not registered, so a missing registration fails
    /// the test at construction.
    /// </summary>
    public TesteTodasAsAdministracaoAprovacaoLinhaFilial(TesteFixture fixture)
    {
        _todasAsAdministracaoAprovacao = fixture.Provider.GetRequiredService<ITodasAsAdministracaoAprovacao>()
                                         ?? throw new Exception("Serviço ITodasAsAdministracaoAprovacao não encontrados");

        _todasAsAdministracaoAprovacaoLinha = fixture.Provider.GetRequiredService<ITodasAsAdministracaoAprovacaoLinha>()
                                              ?? throw new Exception(
                                                  "Serviço ITodasAsAdministracaoAprovacaoLinha não encontrados");

        _todasAsAdministracaoAprovacaoLinhaFilial =
            fixture.Provider.GetRequiredService<ITodasAsAdministracaoAprovacaoLinhaFilial>()
            ?? throw new Exception(
                "Serviço ITodasAsAdministracaoAprovacaoLinhaFilial não encontrados");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Builds the parent chain the branch rows point to. It inserts an administration, adds its
    /// lines tagged with a fixed user, reads the lines back by administration id and returns the
    /// first one's Codigo. First throws if no line comes back, so a test fails here before touching
    /// the branch table.
    /// </summary>
    private int CriarAdministracaoAprovacaoLinhaParaTeste()
    {
        var administracaoAprovacaoId = _todasAsAdministracaoAprovacao.Incluir(
            DadosDeAdministracaoAprovacaoParaTeste.ObterAdministracaoAprovacao(
                descricao: "Administracao Aprovacao Para Teste De Linha Filial"
            )
        );

        var administracaoAprovacaoLinhas =
            DadosDeAdministracaoAprovacaoLinhaParaTeste.ObterAdministracaoAprovacaoLinhas(
                administracaoAprovacaoId,
                "usuario.linha.filial"
            );

        _todasAsAdministracaoAprovacaoLinha.Incluir(administracaoAprovacaoLinhas);

        return _todasAsAdministracaoAprovacaoLinha
            .ObterPor(administracaoAprovacaoId)
            .First()
            .Codigo;
    }

    [Fact]
    public void Deve_ser_possivel_obter_administracao_aprovacao_linha_filial_pelo_codigo_da_linha()
    {
        _banco.LimparTabela(TabelaAdministracaoAprovacaoLinhaFilial);
        var aprovacaoLinhaCodigo = CriarAdministracaoAprovacaoLinhaParaTeste();

        var dadosDasFiliais =
            DadosDeAdministracaoAprovacaoLinhaFilialParaTeste.ObterAdministracoesAprovacaoLinhaFilialParaTeste(
                aprovacaoLinhaCodigo);

        _banco.Inserir(TabelaAdministracaoAprovacaoLinhaFilial, dadosDasFiliais);

        var filiaisDoBanco =
            _todasAsAdministracaoAprovacaoLinhaFilial.ObterTodasPor(aprovacaoLinhaCodigo);

        // Count is checked first because the validator walks only the expected rows; without it,
        // extra rows returned by the repository would go unnoticed.
        Assert.Equal(dadosDasFiliais.Count, filiaisDoBanco.Count);
        ValidarAdministracaoAprovacaoLinhaFiliais(dadosDasFiliais, filiaisDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_administracao_aprovacao_linha_filial_por_uma_lista_de_codigos_de_linha()
    {
        _banco.LimparTabela(TabelaAdministracaoAprovacaoLinhaFilial);
        var aprovacaoLinhaCodigo = CriarAdministracaoAprovacaoLinhaParaTeste();

        var dadosDasFiliais =
            DadosDeAdministracaoAprovacaoLinhaFilialParaTeste.ObterAdministracoesAprovacaoLinhaFilialParaTeste(
                aprovacaoLinhaCodigo);

        _banco.Inserir(TabelaAdministracaoAprovacaoLinhaFilial, dadosDasFiliais);

        // Same data as the single-code test, but through the overload taking a collection of line
        // codes; with one code it must return the same rows.
        var filiaisDoBanco =
            _todasAsAdministracaoAprovacaoLinhaFilial.ObterTodasPor([aprovacaoLinhaCodigo]);

        Assert.Equal(dadosDasFiliais.Count, filiaisDoBanco.Count);
        ValidarAdministracaoAprovacaoLinhaFiliais(dadosDasFiliais, filiaisDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_incluir_administracao_aprovacao_linha_filial()
    {
        _banco.LimparTabela(TabelaAdministracaoAprovacaoLinhaFilial);
        var aprovacaoLinhaCodigo = CriarAdministracaoAprovacaoLinhaParaTeste();

        var filiais = DadosDeAdministracaoAprovacaoLinhaFilialParaTeste.ObterAdministracaoAprovacaoLinhaFiliais(
            aprovacaoLinhaCodigo,
            "Filial Incluida No Teste"
        );

        _todasAsAdministracaoAprovacaoLinhaFilial.Incluir(filiais);

        var filiaisDoBanco = _banco.ObterTodos<AdministracaoAprovacaoLinhaFilial>();

        // Assert.Single holds only because the table was emptied at the start and exactly one
        // branch row is expected from the helper. filiais[0] is then compared with that only row.
        Assert.Single(filiaisDoBanco);
        ValidarAdministracaoAprovacaoLinhaFilial(filiais[0], filiaisDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_remover_administracao_aprovacao_linha_filial_por_uma_lista_de_codigos_de_linha()
    {
        _banco.LimparTabela(TabelaAdministracaoAprovacaoLinhaFilial);
        var aprovacaoLinhaCodigo = CriarAdministracaoAprovacaoLinhaParaTeste();

        var dadosDasFiliais =
            DadosDeAdministracaoAprovacaoLinhaFilialParaTeste.ObterAdministracoesAprovacaoLinhaFilialParaTeste(
                aprovacaoLinhaCodigo);

        _banco.Inserir(TabelaAdministracaoAprovacaoLinhaFilial, dadosDasFiliais);

        // Assert.Empty below checks the whole table, not just this line's rows. That is valid
        // because every row inserted after the clear belongs to this line code.
        _todasAsAdministracaoAprovacaoLinhaFilial.Remover([aprovacaoLinhaCodigo]);

        var filiaisDoBanco = _banco.ObterTodos<AdministracaoAprovacaoLinhaFilial>();

        Assert.Empty(filiaisDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_administracao_aprovacao_linha_filial_do_banco()
    {
        _banco.LimparTabela(TabelaAdministracaoAprovacaoLinhaFilial);
        var aprovacaoLinhaCodigo = CriarAdministracaoAprovacaoLinhaParaTeste();

        var dadosDasFiliais =
            DadosDeAdministracaoAprovacaoLinhaFilialParaTeste.ObterAdministracoesAprovacaoLinhaFilialParaTeste(
                aprovacaoLinhaCodigo);

        _banco.Inserir(TabelaAdministracaoAprovacaoLinhaFilial, dadosDasFiliais);

        // Only checks that raw-inserted rows can be read back as entities; fields are not compared
        // here.
        var filiaisDoBanco = _banco.ObterTodos<AdministracaoAprovacaoLinhaFilial>();

        Assert.NotNull(filiaisDoBanco);
        Assert.NotEmpty(filiaisDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_administracao_aprovacao_linha_filial_do_banco_por_id()
    {
        _banco.LimparTabela(TabelaAdministracaoAprovacaoLinhaFilial);
        var aprovacaoLinhaCodigo = CriarAdministracaoAprovacaoLinhaParaTeste();

        var dadosDasFiliais =
            DadosDeAdministracaoAprovacaoLinhaFilialParaTeste.ObterAdministracoesAprovacaoLinhaFilialParaTeste(
                aprovacaoLinhaCodigo);

        _banco.Inserir(TabelaAdministracaoAprovacaoLinhaFilial, dadosDasFiliais);

        // Any row will do: its Codigo drives the by-id query, and its FilialCodigo finds the
        // matching expected dictionary.
        var primeiraFilialDoBanco = _banco
            .ObterTodos<AdministracaoAprovacaoLinhaFilial>()
            .First();

        var id = primeiraFilialDoBanco.Codigo;

        // The cast unboxes the stored value, so it must be exactly an int. Single also requires
        // FilialCodigo to be unique within the helper's data.
        var filialEsperada = dadosDasFiliais
            .Single(f => (int)f["FilialCodigo"] == primeiraFilialDoBanco.FilialCodigo);

        var filialDoBanco = _banco.ObterPor<AdministracaoAprovacaoLinhaFilial>(x => x.Codigo == id);

        Assert.NotNull(filialDoBanco);
        Assert.Equal(id, filialDoBanco.Codigo);
        ValidarAdministracaoAprovacaoLinhaFilial(filialEsperada, filialDoBanco);
    }

    /// <summary>
    /// For each expected dictionary, finds the loaded row with the same FilialCodigo, so the two
    /// lists need not share an order. Single throws on zero or several matches, so branch codes
    /// must be distinct within one line.
    /// </summary>
    private static void ValidarAdministracaoAprovacaoLinhaFiliais(
        List<Dictionary<string, object>> objetosEsperados,
        List<AdministracaoAprovacaoLinhaFilial> objetosDoBanco)
    {
        foreach (var objetoEsperado in objetosEsperados)
        {
            var filialCodigoEsperado = (int)objetoEsperado["FilialCodigo"];

            ValidarAdministracaoAprovacaoLinhaFilial(
                objetoEsperado,
                objetosDoBanco.Single(f => f.FilialCodigo == filialCodigoEsperado)
            );
        }
    }

    /// <summary>
    /// Compares every mapped field except Codigo, since the expected entity was built in memory and
    /// its key can differ from the stored row's.
    /// </summary>
    private static void ValidarAdministracaoAprovacaoLinhaFilial(
        AdministracaoAprovacaoLinhaFilial objetoEsperado,
        AdministracaoAprovacaoLinhaFilial objetoDoBanco
    )
    {
        Assert.Equal(objetoEsperado.AprovacaoLinhaCodigo, objetoDoBanco.AprovacaoLinhaCodigo);
        Assert.Equal(objetoEsperado.FilialCodigo, objetoDoBanco.FilialCodigo);
        Assert.Equal(objetoEsperado.FilialNome, objetoDoBanco.FilialNome);
        Assert.Equal(objetoEsperado.ValorLimitePrevisao, objetoDoBanco.ValorLimitePrevisao);
        Assert.Equal(objetoEsperado.ValorLimiteOrdem, objetoDoBanco.ValorLimiteOrdem);
        Assert.Equal(objetoEsperado.ValorMinimoPrevisao, objetoDoBanco.ValorMinimoPrevisao);
        Assert.Equal(objetoEsperado.ValorMinimoOrdem, objetoDoBanco.ValorMinimoOrdem);
    }

    /// <summary>
    /// Each cast unboxes a dictionary value, so every key must be present (otherwise
    /// KeyNotFoundException) and hold exactly int, string or decimal. A double limit, for example,
    /// would throw InvalidCastException instead of being compared.
    /// </summary>
    private static void ValidarAdministracaoAprovacaoLinhaFilial(
        Dictionary<string, object> objetoEsperado,
        AdministracaoAprovacaoLinhaFilial objetoDoBanco
    )
    {
        Assert.Equal((int)objetoEsperado["AprovacaoLinhaCodigo"], objetoDoBanco.AprovacaoLinhaCodigo);
        Assert.Equal((int)objetoEsperado["FilialCodigo"], objetoDoBanco.FilialCodigo);
        Assert.Equal((string)objetoEsperado["FilialNome"], objetoDoBanco.FilialNome);
        Assert.Equal((decimal)objetoEsperado["ValorLimitePrevisao"], objetoDoBanco.ValorLimitePrevisao);
        Assert.Equal((decimal)objetoEsperado["ValorLimiteOrdem"], objetoDoBanco.ValorLimiteOrdem);
        Assert.Equal((decimal)objetoEsperado["ValorMinimoPrevisao"], objetoDoBanco.ValorMinimoPrevisao);
        Assert.Equal((decimal)objetoEsperado["ValorMinimoOrdem"], objetoDoBanco.ValorMinimoOrdem);
    }
}
