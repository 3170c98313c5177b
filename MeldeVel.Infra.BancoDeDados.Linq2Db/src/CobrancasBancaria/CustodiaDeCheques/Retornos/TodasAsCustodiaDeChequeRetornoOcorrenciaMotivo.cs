/*
 * Reads, adds and removes the reason rows attached to cheque custody return occurrences, always on
 * the add-on database connection held in _bancoDeDadosAddon. Reads and the bulk delete select by a
 * list of occurrence ids turned into a Contains predicate, while the other writes pass entity
 * lists to the base repository as arrays.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos;

/// <summary>
/// Reasons of the occurrences of the cheque custody returns (IV_IB_CustodiaDeChequeRetornoOcorrenciaMotivo), in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRetornoOcorrenciaMotivo : Repositorio<CustodiaDeChequeRetornoOcorrenciaMotivo>, ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRetornoOcorrenciaMotivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Ids [5, 8] return the reasons of occurrences 5 and 8; an empty list matches no row.
    /// </summary>
    public List<CustodiaDeChequeRetornoOcorrenciaMotivo> ObterPor(List<int> ocorrenciaIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciaIds.Contains(m.OcorrenciaId));

    public void Incluir(List<CustodiaDeChequeRetornoOcorrenciaMotivo> motivos) => Incluir(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    public void Remover(List<CustodiaDeChequeRetornoOcorrenciaMotivo> motivos) => Remover(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    /// <summary>
    /// Deletes by OcorrenciaId, so every reason of the listed occurrences goes, whichever entity
    /// objects the caller holds.
    /// </summary>
    public void Remover(List<int> ocorrenciaIds) => Remover(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciaIds.Contains(m.OcorrenciaId));
}
