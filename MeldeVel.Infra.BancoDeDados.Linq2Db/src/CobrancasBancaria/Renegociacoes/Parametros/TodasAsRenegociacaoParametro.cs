/*
 * Persists renegotiation parameters through the Repositorio base, in the add-on database, using
 * the table named by PrefixoDaCobranca("RenegociacaoParametro"). Lookups go by Codigo, by
 * EmpresaId, by a list of companies or by layout. Adicionar writes the generated key back onto the
 * entity.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Parametros;

/// <summary>
/// The renegotiation parameters of each local company (IV_IB_RenegociacaoParametro); account names, logo and layout are filled by the service.
/// </summary>
public class TodasAsRenegociacaoParametro : Repositorio<RenegociacaoParametro>, ITodasAsRenegociacaoParametro
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacaoParametro(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // IsNotColumn keeps the account names, the tax name, the logo fields, the layout object
        // and the company description out of every insert, update and select, so they are neither
        // saved to nor loaded from the table. Codigo is the identity key the database generates.
        fluentMappingBuilder.Entity<RenegociacaoParametro>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParametro"))
            .Property(e => e.Codigo).IsPrimaryKey().IsIdentity()
            .Property(e => e.ContaRenegociacaoNome).IsNotColumn()
            .Property(e => e.ContaTaxaRenegociacaoNome).IsNotColumn()
            .Property(e => e.ContaJurosRenegociacaoNome).IsNotColumn()
            .Property(e => e.ContaMultaRenegociacaoNome).IsNotColumn()
            .Property(e => e.ContaControleRenegociacaoNome).IsNotColumn()
            .Property(e => e.ImpostoNome).IsNotColumn()
            .Property(e => e.NomeLogo).IsNotColumn()
            .Property(e => e.DiretorioENomeLogo).IsNotColumn()
            .Property(e => e.LogoEmpresa).IsNotColumn()
            .Property(e => e.LayoutRelatorio).IsNotColumn()
            .Property(e => e.EmpresaDescricao).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// Obter and ObterPor both take an int. Obter matches the parameter's own Codigo, and ObterPor
    /// matches the EmpresaId of its company, so swapping the two returns a different row or none.
    /// </summary>
    public RenegociacaoParametro Obter(int codigo) => ObterSimplesPor(Banco, p => p.Codigo == codigo);

    public RenegociacaoParametro ObterPor(int empresaId) => ObterSimplesPor(Banco, p => p.EmpresaId == empresaId);

    public List<RenegociacaoParametro> ObterTodos() => ObterTodos(Banco);

    /// <summary>
    /// A single query with Contains over the captured list returns the parameters of every listed
    /// company that has them. An empty list matches none.
    /// </summary>
    public List<RenegociacaoParametro> ObterTodosPor(List<int> empresaIds) => ObterPor(Banco, p => empresaIds.Contains(p.EmpresaId));

    /// <summary>
    /// Lists the parameters that point at one report layout through LayoutReletorioId.
    /// </summary>
    public List<RenegociacaoParametro> ObterPorLayoutReletorioId(int layoutReletorioId) =>
        ObterPor(Banco, p => p.LayoutReletorioId == layoutReletorioId);

    public int Adicionar(RenegociacaoParametro renegociacaoParametro)
    {
        // Converts the identity returned by the insert to int and stores it on the entity before
        // returning it.
        renegociacaoParametro.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, renegociacaoParametro));
        return renegociacaoParametro.Codigo;
    }

    public void Atualizar(RenegociacaoParametro renegociacaoParametro) => Atualizar(Banco, renegociacaoParametro);

    public void RemoverPor(int codigo) => Remover(Banco, p => p.Codigo == codigo);
}
