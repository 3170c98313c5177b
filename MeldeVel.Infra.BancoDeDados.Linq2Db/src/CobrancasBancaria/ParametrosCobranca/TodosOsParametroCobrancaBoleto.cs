/*
 * Stores the slip payment method per company, and optionally per user, in an environment-prefixed
 * table of the add-on database. The table name is fixed in the constructor from ITipoDeAmbiente
 * and used by the fluent mapping. Every read asks the general configuration whether it must also
 * match the user name. Inserts write the generated ID back into the entity.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;

/// <summary>
/// The slip payment method each user uses in each company (ParameterBillOfExchange), in the
/// add-on database. Rows are told apart by user only when the general configuration updates the
/// payment method by user; otherwise the most recent row of the company counts.
/// </summary>
public class TodosOsParametroCobrancaBoleto : Repositorio<ParametroCobrancaBoleto>, ITodosOsParametroCobrancaBoleto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    /// <summary>
    /// The prefixed name for ParameterBillOfExchange is built once per instance, and
    /// DefinirExtrutura maps the entity to it.
    /// </summary>
    private readonly string _nomeDaTabela;
    private readonly ITodasConfiguracoesGerais _todasConfiguracoesGerais;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodosOsParametroCobrancaBoleto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        ITipoDeAmbiente tipoDeAmbiente, ITodasConfiguracoesGerais todasConfiguracoesGerais, IUsuarioConectado usuarioConectado,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _todasConfiguracoesGerais = todasConfiguracoesGerais;
        _usuarioConectado = usuarioConectado;
        _nomeDaTabela = tipoDeAmbiente.ObterPrefixoDeTabelaCobranca("ParameterBillOfExchange");
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<ParametroCobrancaBoleto>()
            .HasTableName(_nomeDaTabela)
            .Property(p => p.Id).HasColumnName("ID").IsPrimaryKey().IsIdentity()
            .Property(p => p.Computador).HasColumnName("Computer")
            .Property(p => p.EmpresaId).HasColumnName("CompanyID")
            .Property(p => p.FormaDePagamento).HasColumnName("PayMethodCod")
            .Property(p => p.Data).HasColumnName("Date")
            .Property(p => p.UsuarioNome).HasColumnName("UserName");
    }

    /// <summary>
    /// True only when the configuration exists and its flag is true. A missing configuration means
    /// rows are not split by user.
    /// </summary>
    private bool PorUsuario => _todasConfiguracoesGerais.Obter()?.AtualizaMeioDePagamentoPorUsuario == true;

    public bool ExisteParaEmpresa(int empresaId)
    {
        // Read into locals before the lambda, so the query gets plain values rather than calls on
        // the configuration and the user service. With PorUsuario false the user test drops out,
        // so a row of another user still counts.
        var porUsuario = PorUsuario;
        var usuarioNome = _usuarioConectado.UserName;
        return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, p => p.EmpresaId == empresaId && (!porUsuario || p.UsuarioNome == usuarioNome)) != null;
    }

    public ParametroCobrancaBoleto ObterPor(int empresaId, string usuarioNome)
    {
        var porUsuario = PorUsuario;
        // All matching rows are fetched and the newest by Data is taken. With PorUsuario off the
        // usuarioNome argument is ignored: rows of users A and B for the company yield the one
        // with the later Data.
        return ObterPor(_bancoDeDadosAddon.BancoDeDados, p => p.EmpresaId == empresaId && (!porUsuario || p.UsuarioNome == usuarioNome))
            .OrderByDescending(p => p.Data)
            .FirstOrDefault();
    }

    public List<ParametroCobrancaBoleto> ObterPor(List<int> empresasIds, string usuarioNome)
    {
        var porUsuario = PorUsuario;
        // Returns every matching row without picking the newest, so a company can appear more than
        // once.
        return ObterPor(_bancoDeDadosAddon.BancoDeDados, p => empresasIds.Contains(p.EmpresaId) && (!porUsuario || p.UsuarioNome == usuarioNome));
    }

    public void Incluir(ParametroCobrancaBoleto parametroCobrancaBoleto) =>
        parametroCobrancaBoleto.Id = Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, parametroCobrancaBoleto));

    public void Atualizar(ParametroCobrancaBoleto parametroCobrancaBoleto) => Atualizar(_bancoDeDadosAddon.BancoDeDados, parametroCobrancaBoleto);

    public void Remover(ParametroCobrancaBoleto parametroCobrancaBoleto) => Remover(_bancoDeDadosAddon.BancoDeDados, parametroCobrancaBoleto);
}
