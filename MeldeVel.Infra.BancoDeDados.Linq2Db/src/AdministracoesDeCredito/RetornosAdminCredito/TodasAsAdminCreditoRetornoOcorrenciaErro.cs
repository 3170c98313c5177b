/*
 * Stores the errors attached to retorno occurrences in the add-on database, always selecting them
 * by a list of occurrence ids. Reads and deletes both match OcorrenciaId against that list, and
 * additions pass the whole list to the base Incluir as an array.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito;

/// <summary>
/// Errors the bureau gave for the retorno occurrences (IV_IB_AdministracaoDeCreditoRetornoErro), in the add-on database.
/// </summary>
public class TodasAsAdminCreditoRetornoOcorrenciaErro : Repositorio<AdminCreditoRetornoErro>, ITodasAsAdminCreditoRetornoOcorrenciaErro
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRetornoOcorrenciaErro(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The errors of all the given occurrences come back in one list, and can be told apart only by
    /// their OcorrenciaId.
    /// </summary>
    public List<AdminCreditoRetornoErro> ObterPor(List<int> ocorrenciasIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciasIds.Contains(m.OcorrenciaId));

    public void Incluir(List<AdminCreditoRetornoErro> itens) => Incluir(_bancoDeDadosAddon.BancoDeDados, itens.ToArray());

    /// <summary>
    /// Deletes the errors of every listed occurrence; occurrences absent from the list keep theirs.
    /// </summary>
    public void Remover(List<int> ocorrenciasIds) => Remover(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciasIds.Contains(m.OcorrenciaId));
}
