/*
 * Maps the SAP user table and reads users from the logged-in company's database by code, name or
 * user code, or all of them. The font-size column is mapped only on SAP 10 or later and ignored
 * otherwise. The selection-list search builds a filter from a field, a value and optional
 * conditions. It projects only the columns every version has.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Usuarios;

/// <summary>
/// Users of the SAP company (OUSR). The font size column exists only from SAP 10 on, so it is
/// mapped only there; the selection list does not project it.
/// </summary>
public class TodosOsUsuariosSbo : Repositorio<UsuarioSbo>, ITodosOsUsuariosSbo, ITodasListaDeSelecao<UsuarioSbo>
{
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodosSboVersion _todosSboVersion;

    public TodosOsUsuariosSbo(
        IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada,
        ITodosSboVersion todosSboVersion,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _todosSboVersion = todosSboVersion;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Kept in a variable so the version-dependent property can be added after the fixed chain.
        var entidade = fluentMappingBuilder.Entity<UsuarioSbo>();

        // Master is ignored, so it never maps to a column.
        entidade
            .HasTableName("OUSR")
            .Ignore(p => p.Master)
            .Property(p => p.Codigo).HasColumnName("USERID").IsPrimaryKey()
            .Property(p => p.Nome).HasColumnName("U_NAME")
            .Property(p => p.UsuarioCodigo).HasColumnName("USER_CODE")
            .Property(p => p.SuperUsuario).HasColumnName("SUPERUSER");

        // Checked once when the mapping is defined, not per query; mapping FontSize on an older
        // SAP would make every query name a column that does not exist.
        if (_todosSboVersion.EhSap10OuSuperior())
            entidade.Property(p => p.TamanhoDaFonte).HasColumnName("FontSize");
        else
            entidade.Ignore(p => p.TamanhoDaFonte);
    }

    public UsuarioSbo ObterPor(int codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, u => u.Codigo == codigo);

    /// <summary>
    /// Matches the U_NAME column, the user's name, not the login code; ObterPorCodigo searches
    /// USER_CODE instead.
    /// </summary>
    public UsuarioSbo ObterPor(string nomeUsuario) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, u => u.Nome == nomeUsuario);

    public UsuarioSbo ObterPorCodigo(string codigoUsuario) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, u => u.UsuarioCodigo == codigoUsuario);

    public List<UsuarioSbo> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<UsuarioSbo> ObterPor(string campoDePesquisa, string valorParaPesquisa, List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // A null expression means no filter, and then every user is returned.
        var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);

        // A database name passed in takes precedence over the logged-in company's.
        return Executar(bancoDeDados ?? _empresaLogada.CompanyDb, db =>
        {
            // The projection leaves out TamanhoDaFonte and Master, so these results hold them at
            // their defaults on any SAP version.
            var query = from usuario in ObterTabela(db)
                        select new UsuarioSbo
                        {
                            Codigo = usuario.Codigo,
                            Nome = usuario.Nome,
                            UsuarioCodigo = usuario.UsuarioCodigo,
                            SuperUsuario = usuario.SuperUsuario
                        };

            return expressao != null ? query.Where(expressao).ToList() : query.ToList();
        });
    }
}
