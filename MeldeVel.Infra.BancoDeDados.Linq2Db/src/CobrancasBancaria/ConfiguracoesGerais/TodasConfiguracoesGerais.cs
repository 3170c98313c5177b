/*
 * Reads, adds and updates the billing settings in the add-on database; Obter takes the row with
 * the lowest Codigo, so any extra rows are ignored.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ConfiguracoesGerais;

/// <summary>
/// The billing module's general settings (IV_IB_Setting): one row in the add-on database.
/// </summary>
public class TodasConfiguracoesGerais : Repositorio<ConfiguracaoGeral>, ITodasConfiguracoesGerais
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasConfiguracoesGerais(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Read on every call, so a changed add-on database name takes effect at once.
    /// </summary>
    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The first row; null while the settings were never saved.
    /// </summary>
    public ConfiguracaoGeral Obter() => ExecutarComTabela(Banco, tabela => tabela.OrderBy(c => c.Codigo).FirstOrDefault());

    /// <summary>
    /// The generated identity is written back to Codigo on the passed object.
    /// </summary>
    public void Incluir(ConfiguracaoGeral configuracaoGeral) =>
        configuracaoGeral.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, configuracaoGeral));

    /// <summary>
    /// Forwards to the base update overload, naming the add-on database.
    /// </summary>
    public void Atualizar(ConfiguracaoGeral configuracaoGeral) => Atualizar(Banco, configuracaoGeral);
}
