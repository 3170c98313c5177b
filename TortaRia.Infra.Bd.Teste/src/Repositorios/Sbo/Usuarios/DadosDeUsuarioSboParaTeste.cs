/*
 * Supplies fixed test data for three system users in two matching shapes: dictionaries keyed by
 * database column name, for inserting rows, and UsuarioSbo objects built from the same constants,
 * for comparing what a repository reads back. It also builds CondicaoListaDeSelecao instances
 * whose property names come from nameof on UsuarioSbo, so renaming a property changes the
 * condition too. Both shapes share the same constants, so changing a user's value here changes the
 * seeded row and the expected object together.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Usuarios;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Usuarios;

public static class DadosDeUsuarioSboParaTeste
{
    public const int CodigoDoUsuarioAdministrador = 1;
    public const int CodigoDoUsuarioFinanceiro = 2;
    public const int CodigoDoUsuarioComercial = 3;
    /// <summary>
    /// None of the three seeded users has -1 as a code (they use 1, 2 and 3), so a lookup with it
    /// must find nothing.
    /// </summary>
    public const int CodigoDeUsuarioInexistente = -1;
    public const string NomeDoUsuarioAdministrador = "Administrador do Sistema";
    public const string NomeDoUsuarioFinanceiro = "Analista Financeiro";
    public const string NomeDeUsuarioInexistente = "Usuario Inexistente";
    public const string UsuarioCodigoDoAdministrador = "manager";
    public const string UsuarioCodigoDoFinanceiro = "financeiro";
    public const string UsuarioCodigoDoComercial = "comercial";
    public const string UsuarioCodigoInexistente = "inexistente";
    /// <summary>
    /// Matches two of the three seeded names, "Analista Financeiro" and "Analista Comercial", but
    /// not "Administrador do Sistema", so a contains-style name condition with it should yield
    /// exactly two users.
    /// </summary>
    public const string TrechoDoNomeDosUsuariosAnalistas = "Analista";
    /// <summary>
    /// Only the administrator gets "Y"; the financeiro and comercial users get SuperUsuarioNao, so
    /// filtering on this value should yield one user.
    /// </summary>
    public const string SuperUsuarioSim = "Y";
    private const string NomeDoUsuarioComercial = "Analista Comercial";
    private const string SuperUsuarioNao = "N";
    /// <summary>
    /// Each user has a distinct font size (10, 12, 14), so a value read into the wrong user shows
    /// up as a mismatch.
    /// </summary>
    private const int TamanhoDaFonteDoAdministrador = 10;
    private const int TamanhoDaFonteDoFinanceiro = 12;
    private const int TamanhoDaFonteDoComercial = 14;
    /// <summary>
    /// The DaListaDeSelecao getters pass this as the font size, so those expected objects hold 0 in
    /// TamanhoDaFonte instead of the seeded size.
    /// </summary>
    private const int TamanhoDaFonteNaoProjetadoPelaListaDeSelecao = 0;
    /// <summary>
    /// These are the keys of the insertion dictionaries and must match the names of the columns the
    /// rows are inserted into.
    /// </summary>
    public const string ColunaCodigo = "USERID";
    public const string ColunaNome = "U_NAME";
    public const string ColunaUsuarioCodigo = "USER_CODE";
    public const string ColunaSuperUsuario = "SUPERUSER";
    public const string ColunaTamanhoDaFonte = "FontSize";

    /// <summary>
    /// Builds a new list on each call, in the order administrator, financeiro, comercial, so a test
    /// that changes it does not affect another test.
    /// </summary>
    public static List<Dictionary<string, object>> ObterUsuariosParaTeste()
    {
        var parametrosDeInsercao = new List<Dictionary<string, object>>(3);

        parametrosDeInsercao.Add(new Dictionary<string, object>
        {
            [ColunaCodigo] = CodigoDoUsuarioAdministrador,
            [ColunaNome] = NomeDoUsuarioAdministrador,
            [ColunaUsuarioCodigo] = UsuarioCodigoDoAdministrador,
            [ColunaSuperUsuario] = SuperUsuarioSim,
            [ColunaTamanhoDaFonte] = TamanhoDaFonteDoAdministrador
        });

        parametrosDeInsercao.Add(new Dictionary<string, object>
        {
            [ColunaCodigo] = CodigoDoUsuarioFinanceiro,
            [ColunaNome] = NomeDoUsuarioFinanceiro,
            [ColunaUsuarioCodigo] = UsuarioCodigoDoFinanceiro,
            [ColunaSuperUsuario] = SuperUsuarioNao,
            [ColunaTamanhoDaFonte] = TamanhoDaFonteDoFinanceiro
        });

        parametrosDeInsercao.Add(new Dictionary<string, object>
        {
            [ColunaCodigo] = CodigoDoUsuarioComercial,
            [ColunaNome] = NomeDoUsuarioComercial,
            [ColunaUsuarioCodigo] = UsuarioCodigoDoComercial,
            [ColunaSuperUsuario] = SuperUsuarioNao,
            [ColunaTamanhoDaFonte] = TamanhoDaFonteDoComercial
        });

        return parametrosDeInsercao;
    }

    /// <summary>
    /// The optional parameter lets a test override only the font size while every other field keeps
    /// the seeded value; the default equals the seeded size, so the result matches the row from
    /// ObterUsuariosParaTeste.
    /// </summary>
    public static UsuarioSbo ObterUsuarioAdministrador(int tamanhoDaFonte = TamanhoDaFonteDoAdministrador)
    {
        return ObterUsuario(CodigoDoUsuarioAdministrador, NomeDoUsuarioAdministrador, UsuarioCodigoDoAdministrador, SuperUsuarioSim, tamanhoDaFonte);
    }

    public static UsuarioSbo ObterUsuarioFinanceiro(int tamanhoDaFonte = TamanhoDaFonteDoFinanceiro)
    {
        return ObterUsuario(CodigoDoUsuarioFinanceiro, NomeDoUsuarioFinanceiro, UsuarioCodigoDoFinanceiro, SuperUsuarioNao, tamanhoDaFonte);
    }

    public static UsuarioSbo ObterUsuarioComercial(int tamanhoDaFonte = TamanhoDaFonteDoComercial)
    {
        return ObterUsuario(CodigoDoUsuarioComercial, NomeDoUsuarioComercial, UsuarioCodigoDoComercial, SuperUsuarioNao, tamanhoDaFonte);
    }

    /// <summary>
    /// Same user as ObterUsuarioAdministrador but with font size 0 instead of 10, for comparison
    /// with results expected to carry 0 in TamanhoDaFonte.
    /// </summary>
    public static UsuarioSbo ObterUsuarioAdministradorDaListaDeSelecao()
    {
        var usuario = ObterUsuarioAdministrador(TamanhoDaFonteNaoProjetadoPelaListaDeSelecao);
        return usuario;
    }

    public static UsuarioSbo ObterUsuarioFinanceiroDaListaDeSelecao()
    {
        var usuario = ObterUsuarioFinanceiro(TamanhoDaFonteNaoProjetadoPelaListaDeSelecao);
        return usuario;
    }

    public static UsuarioSbo ObterUsuarioComercialDaListaDeSelecao()
    {
        var usuario = ObterUsuarioComercial(TamanhoDaFonteNaoProjetadoPelaListaDeSelecao);
        return usuario;
    }

    /// <summary>
    /// The criterion defaults to CriterioConsultaEnum.And when a caller gives only the value and
    /// the operation.
    /// </summary>
    public static CondicaoListaDeSelecao ObterCondicaoPorUsuarioCodigo(
        string valorDaPropriedade,
        CondicaoOperacaoEnum operacao,
        CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
    {
        return ObterCondicao(nameof(UsuarioSbo.UsuarioCodigo), valorDaPropriedade, operacao, criterioConsulta);
    }

    public static CondicaoListaDeSelecao ObterCondicaoPorNome(
        string valorDaPropriedade,
        CondicaoOperacaoEnum operacao,
        CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
    {
        return ObterCondicao(nameof(UsuarioSbo.Nome), valorDaPropriedade, operacao, criterioConsulta);
    }

    public static CondicaoListaDeSelecao ObterCondicaoPorSuperUsuario(
        string valorDaPropriedade,
        CondicaoOperacaoEnum operacao,
        CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
    {
        return ObterCondicao(nameof(UsuarioSbo.SuperUsuario), valorDaPropriedade, operacao, criterioConsulta);
    }

    /// <summary>
    /// Builds an Igual condition on UsuarioCodigo with a value that no seeded user has, then adds
    /// the same value to Filtros, so the condition carries both a property value and a non-empty
    /// filter list.
    /// </summary>
    public static CondicaoListaDeSelecao ObterCondicaoIgnoradaPorPossuirFiltros()
    {
        var condicao = ObterCondicao(
            nameof(UsuarioSbo.UsuarioCodigo),
            UsuarioCodigoInexistente,
            CondicaoOperacaoEnum.Igual,
            CriterioConsultaEnum.And);

        condicao.Filtros.Add(UsuarioCodigoInexistente);

        return condicao;
    }

    /// <summary>
    /// The three public getters share this helper, so every expected user is built from the same
    /// five properties; any other property of UsuarioSbo keeps its default.
    /// </summary>
    private static UsuarioSbo ObterUsuario(
        int codigo,
        string nome,
        string usuarioCodigo,
        string superUsuario,
        int tamanhoDaFonte)
    {
        return new UsuarioSbo
        {
            Codigo = codigo,
            Nome = nome,
            UsuarioCodigo = usuarioCodigo,
            SuperUsuario = superUsuario,
            TamanhoDaFonte = tamanhoDaFonte
        };
    }

    /// <summary>
    /// Copies the four arguments into a new condition without checking them; Filtros is not touched
    /// here.
    /// </summary>
    private static CondicaoListaDeSelecao ObterCondicao(
        string propriedade,
        string valorDaPropriedade,
        CondicaoOperacaoEnum operacao,
        CriterioConsultaEnum criterioConsulta)
    {
        return new CondicaoListaDeSelecao
        {
            Propriedade = propriedade,
            ValorDaPropriedade = valorDaPropriedade,
            Operacao = operacao,
            CriterioConsulta = criterioConsulta
        };
    }
}
