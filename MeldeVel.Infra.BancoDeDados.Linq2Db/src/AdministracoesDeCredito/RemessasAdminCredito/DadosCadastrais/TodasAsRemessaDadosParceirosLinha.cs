/*
 * Stores the partner lines of a registration-data remessa in the add-on database. Lines are read
 * by remessa id and deleted either all at once by that id or one by one by their own Codigo.
 * Additions arrive as a list and go to the base IncluirBook as an array.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais;
using LinqToDB;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.DadosCadastrais;

/// <summary>
/// Partners of the registration-data remessas (IV_IB_RemessaDadosParceirosLinha), in the add-on database.
/// </summary>
public class TodasAsRemessaDadosParceirosLinha : Repositorio<RemessaDadosParceirosLinha>, ITodasAsRemessaDadosParceirosLinha
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRemessaDadosParceirosLinha(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<RemessaDadosParceirosLinha> ObterPor(int remessaId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.RemessaId == remessaId);

    /// <summary>
    /// The whole list goes over in one call, so a single call adds many partner lines.
    /// </summary>
    public void Incluir(List<RemessaDadosParceirosLinha> remessaParceiros) => IncluirBook(_bancoDeDadosAddon.BancoDeDados, remessaParceiros.ToArray());

    public void Remover(int remessaId) => Remover(_bancoDeDadosAddon.BancoDeDados, l => l.RemessaId == remessaId);

    /// <summary>
    /// The ids become a Contains test on Codigo, which LINQ to DB turns into an IN list. Lines
    /// whose Codigo is absent from the list are kept.
    /// </summary>
    public void Remover(List<int> codigos) => Remover(_bancoDeDadosAddon.BancoDeDados, l => codigos.Contains(l.Codigo));
}
