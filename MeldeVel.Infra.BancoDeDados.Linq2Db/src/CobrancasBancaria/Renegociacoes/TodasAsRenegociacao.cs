/*
 * Stores and reads renegotiations in the add-on database named by IBancoDeDadosAddon, through the
 * Repositorio base. Its fluent mapping leaves the display and child-collection properties out of
 * the table. Queries either take a fixed predicate or join the expressions of any number of
 * filters with AND. Separately, reflection finds the public single-value properties of
 * Renegociacao and EmpresaLocal. These become the field names offered to templates and the
 * name-to-value dictionary used to fill them, and a renegotiation property wins when a name
 * clashes.
 */
using System.Linq.Expressions;
using System.Reflection;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;

/// <summary>
/// The renegotiations of overdue receivables (IV_IB_Renegociacao), and the fields their e-mail and report templates can name.
/// </summary>
public class TodasAsRenegociacao : Repositorio<Renegociacao>, ITodasAsRenegociacao
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // The combos, the error flag, Status and the three lists are marked as not columns, so
        // they are never read from or written to the table. Codigo is the identity key that the
        // database assigns on insert.
        fluentMappingBuilder.Entity<Renegociacao>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("Renegociacao"))
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.EmpresaCombo).IsNotColumn()
            .Property(e => e.FilialCombo).IsNotColumn()
            .Property(e => e.StatusCombo).IsNotColumn()
            .Property(e => e.ParceiroCombo).IsNotColumn()
            .Property(e => e.FormaDePagamentoCombo).IsNotColumn()
            .Property(e => e.RenegociacaoComErro).IsNotColumn()
            .Property(e => e.Status).IsNotColumn()
            .Property(e => e.ParcelaRenegociadas).IsNotColumn()
            .Property(e => e.Propostas).IsNotColumn()
            .Property(e => e.Historicos).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public Renegociacao ObterPor(int codigo) => ObterSimplesPor(Banco, r => r.Codigo == codigo);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every renegotiation.
    /// </summary>
    public List<Renegociacao> ObterPor(params IFiltroRenegociacao[] filtros)
    {
        Expression<Func<Renegociacao, bool>> expressao = null;
        // For filters A, B and C where B gives null, the result is A AND C; a single usable filter
        // is used as it is.
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(Banco, expressao);
    }

    public List<Renegociacao> ObterPor(List<int> codigos, StatusRenegociacaoEnum status)
    {
        // The enum is turned into its int before the expression, so the query compares StatusId
        // with a plain number.
        var statusId = (int)status;
        return ObterPor(Banco, r => codigos.Contains(r.Codigo) && r.StatusId == statusId);
    }

    /// <summary>
    /// Whether a renegotiation is still open or in progress.
    /// </summary>
    public bool ExisteRenegociacaoEmAberto()
    {
        // Only the Aberta and EmAndamento status ids count, and the check runs as an Any on the
        // table.
        var abertos = new List<int> { (int)StatusRenegociacaoEnum.Aberta, (int)StatusRenegociacaoEnum.EmAndamento };
        return ExecutarComTabela(Banco, tabela => tabela.Any(r => abertos.Contains(r.StatusId)));
    }

    public int Adicionar(Renegociacao renegociacao)
    {
        // The identity value that the insert hands back is converted to int and written onto the
        // entity before it is returned.
        renegociacao.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, renegociacao));
        return renegociacao.Codigo;
    }

    public void Atualizar(Renegociacao renegociacao) => Atualizar(Banco, renegociacao);

    public void Atualizar(List<Renegociacao> renegociacoes) => Atualizar(Banco, renegociacoes.ToArray());

    public void RemoverPor(int codigo) => Remover(Banco, r => r.Codigo == codigo);

    /// <summary>
    /// Only the code is used, so the row with that code is removed whatever the entity's other
    /// values are.
    /// </summary>
    public void RemoverPor(Renegociacao renegociacao) => RemoverPor(renegociacao.Codigo);

    /// <summary>
    /// The template fields: the renegotiation's simple properties and, unless only those are
    /// asked for, the local company's; each keyed and named by the property.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterCampos(Renegociacao renegociacao = null, bool somenteRenegociacao = false)
    {
        var campos = PropriedadesSimples(typeof(Renegociacao)).Select(p => new KeyValuePair<string, string>(p.Name, p.Name)).ToList();
        if (!somenteRenegociacao)
            campos.AddRange(PropriedadesSimples(typeof(EmpresaLocal))
                .Where(p => campos.All(c => c.Key != p.Name))
                .Select(p => new KeyValuePair<string, string>(p.Name, p.Name)));
        return campos;
    }

    /// <summary>
    /// The value of each template field; a renegotiation field wins over a company field of the
    /// same name.
    /// </summary>
    public Dictionary<string, object> ObterCamposDaRenegociacaoEValor(Renegociacao renegociacao, EmpresaLocal empresaLocal, bool somenteRenegociacao = false)
    {
        var campos = new Dictionary<string, object>();
        // With a null renegotiation the keys are still present, each with a null value.
        foreach (var propriedade in PropriedadesSimples(typeof(Renegociacao)))
            campos[propriedade.Name] = renegociacao is null ? null : propriedade.GetValue(renegociacao);

        // Without a company, or when only renegotiation fields are asked for, the company
        // properties are left out entirely.
        if (somenteRenegociacao || empresaLocal is null) return campos;

        foreach (var propriedade in PropriedadesSimples(typeof(EmpresaLocal)).Where(p => !campos.ContainsKey(p.Name)))
            campos[propriedade.Name] = propriedade.GetValue(empresaLocal);
        return campos;
    }

    /// <summary>
    /// The readable properties holding a single value (text, number, date, flag or enum), not
    /// lists or other entities.
    /// </summary>
    private static IEnumerable<PropertyInfo> PropriedadesSimples(Type tipo) =>
        tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .Where(p =>
            {
                // Nullable types are unwrapped first, so an int? or DateTime? property counts like
                // int or DateTime.
                var tipoDoValor = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // decimal and DateTime are named explicitly because IsPrimitive is false for them;
                // types such as Guid or TimeSpan are left out.
                return tipoDoValor.IsPrimitive || tipoDoValor.IsEnum || tipoDoValor == typeof(string)
                       || tipoDoValor == typeof(decimal) || tipoDoValor == typeof(DateTime);
            });
}
