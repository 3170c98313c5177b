/*
 * Stores the motives attached to retorno occurrences in the add-on database, always selecting them
 * by a list of occurrence ids. Reads and deletes both test OcorrenciaId with Contains, and
 * additions pass the whole list to the base Incluir as an array.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito;

/// <summary>
/// Motives the bureau gave for the retorno occurrences (IV_IB_AdministracaoDeCreditoRetornoOcorrenciaMotivo), in the add-on database.
/// </summary>
public class TodasAsAdminCreditoRetornoOcorrenciaMotivo : Repositorio<AdminCreditoRetornoOcorrenciaMotivo>, ITodasAsAdminCreditoRetornoOcorrenciaMotivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRetornoOcorrenciaMotivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The motives of all the given occurrences arrive mixed in one list, told apart by their
    /// OcorrenciaId.
    /// </summary>
    public List<AdminCreditoRetornoOcorrenciaMotivo> ObterPor(List<int> ocorrenciasIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciasIds.Contains(m.OcorrenciaId));

    public void Incluir(List<AdminCreditoRetornoOcorrenciaMotivo> itens) => Incluir(_bancoDeDadosAddon.BancoDeDados, itens.ToArray());

    /// <summary>
    /// Deletes the motives of every listed occurrence at once; motives of other occurrences stay.
    /// </summary>
    public void Remover(List<int> ocorrenciasIds) => Remover(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciasIds.Contains(m.OcorrenciaId));
}
