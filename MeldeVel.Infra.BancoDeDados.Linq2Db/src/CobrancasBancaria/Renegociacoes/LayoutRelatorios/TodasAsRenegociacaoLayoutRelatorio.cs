/*
 * Reads and writes renegotiation report layouts through the Repositorio base, in the database
 * named by IBancoDeDadosAddon. Every public method passes Banco as the first argument and works
 * either on all layouts or on one layout by Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.LayoutRelatorios;

/// <summary>
/// The report layouts a renegotiation proposal can be printed with (IV_IB_RenegociacaoLayoutRelatorio).
/// </summary>
public class TodasAsRenegociacaoLayoutRelatorio : Repositorio<RenegociacaoLayoutRelatorio>, ITodasAsRenegociacaoLayoutRelatorio
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRenegociacaoLayoutRelatorio(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping, so nothing here sets a table name, key or identity for
    /// RenegociacaoLayoutRelatorio.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Read from the add-on on every access and never cached in this class.
    /// </summary>
    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<RenegociacaoLayoutRelatorio> ObterTodas() => ObterTodos(Banco);

    public RenegociacaoLayoutRelatorio ObterPor(int codigo) => ObterSimplesPor(Banco, l => l.Codigo == codigo);

    public int Incluir(RenegociacaoLayoutRelatorio layout)
    {
        // The identity value the insert returns is converted to int and written back onto the
        // layout, so the caller's object carries its new Codigo.
        layout.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, layout));
        return layout.Codigo;
    }

    public void Atualizar(RenegociacaoLayoutRelatorio layout) => Atualizar(Banco, layout);

    /// <summary>
    /// Only layout.Codigo is used, so the other fields of the argument play no part in the delete.
    /// </summary>
    public void RemoverPor(RenegociacaoLayoutRelatorio layout) => Remover(Banco, l => l.Codigo == layout.Codigo);
}
