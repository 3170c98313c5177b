/*
 * Stores and reads billing approval schemes through the shared repository base, always against the
 * database the add-on names at call time. A new scheme gets its identity code written back onto
 * the object. The date lookup keeps the company's rows whose DataVigencia is not after the date,
 * takes the latest, and breaks ties by the highest Codigo. With rows from day 10 (code 5) and day
 * 20 (code 4), day 15 yields code 5, day 25 yields code 4, and a date before day 10 yields null.
 */
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;

/// <summary>
/// The billing approval schemes of each local company (IV_IB_AdministracaoAprovacaoCobranca), each in force from its DataVigencia on.
/// </summary>
public class TodasAsAdministracaoAprovacaoCobranca : Repositorio<AdministracaoAprovacaoCobranca>, ITodasAsAdministracaoAprovacaoCobranca
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdministracaoAprovacaoCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Linhas and EmpresaCombo are marked as not columns, so they are never written to or read
        // from this table; the lines are kept by TodasAsAdministracaoAprovacaoCobrancaLinha.
        fluentMappingBuilder.Entity<AdministracaoAprovacaoCobranca>()
            .HasTableName("IV_IB_AdministracaoAprovacaoCobranca")
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.Linhas).IsNotColumn()
            .Property(e => e.EmpresaCombo).IsNotColumn();
    }

    /// <summary>
    /// Read on every call, so a change to the add-on's database name takes effect on the next
    /// operation.
    /// </summary>
    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public int Adicionar(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
    {
        // The identity value comes back as an object and is converted to int before being stored
        // on the scheme and returned.
        administracaoAprovacaoCobranca.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, administracaoAprovacaoCobranca));
        return administracaoAprovacaoCobranca.Codigo;
    }

    public void Atualizar(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca) => Atualizar(Banco, administracaoAprovacaoCobranca);

    public void RemoverPor(int codigo) => Remover(Banco, a => a.Codigo == codigo);

    public AdministracaoAprovacaoCobranca ObterPor(int codigo) => ObterSimplesPor(Banco, a => a.Codigo == codigo);

    /// <summary>
    /// The company's scheme in force today.
    /// </summary>
    public AdministracaoAprovacaoCobranca ObterPorEmpresaId(int empresaId) => ObterPor(empresaId, DateTime.Today);

    /// <summary>
    /// The company's scheme in force on the date: the one with the latest DataVigencia not after it.
    /// </summary>
    public AdministracaoAprovacaoCobranca ObterPor(int empresaId, DateTime dataVigencia) =>
        ExecutarComTabela(Banco, tabela => tabela
            .Where(a => a.EmpresaId == empresaId && a.DataVigencia <= dataVigencia)
            .OrderByDescending(a => a.DataVigencia)
            .ThenByDescending(a => a.Codigo)
            .FirstOrDefault());

    /// <summary>
    /// Returns the scheme with the highest Codigo, which with an identity key is the most recently
    /// inserted one.
    /// </summary>
    public AdministracaoAprovacaoCobranca ObterUltima() => ExecutarComTabela(Banco, tabela => tabela.OrderByDescending(a => a.Codigo).FirstOrDefault());

    public List<AdministracaoAprovacaoCobranca> ObterTodas() => ObterTodos(Banco);

    public List<AdministracaoAprovacaoCobranca> ObterTodasPor(List<int> empresaIds) => ObterPor(Banco, a => empresaIds.Contains(a.EmpresaId));
}
