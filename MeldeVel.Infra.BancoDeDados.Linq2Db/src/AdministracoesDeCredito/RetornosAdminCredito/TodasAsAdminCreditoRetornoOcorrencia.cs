/*
 * Keeps the occurrences of credit-bureau retornos in the add-on database. They are read by one
 * retorno id, and added and updated as lists turned into arrays for the base methods. Deletion
 * covers several retornos at once through a Contains test on RetornoId.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito;

/// <summary>
/// Occurrences of the credit bureau retornos (IV_IB_AdministracaoDeCreditoRetornoOcorrencia), in the add-on database.
/// </summary>
public class TodasAsAdminCreditoRetornoOcorrencia : Repositorio<AdminCreditoRetornoOcorrencia>, ITodasAsAdminCreditoRetornoOcorrencia
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRetornoOcorrencia(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Gives every occurrence of the retorno. Their ids are what the error and motive repositories
    /// take as OcorrenciaId.
    /// </summary>
    public List<AdminCreditoRetornoOcorrencia> ObterPor(int retornoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, o => o.RetornoId == retornoId);

    /// <summary>
    /// Inserted one by one: the service reads them back by RetornoId to learn their ids.
    /// </summary>
    public void Incluir(List<AdminCreditoRetornoOcorrencia> ocorrencias) => Incluir(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    /// <summary>
    /// Updates the whole list in one call.
    /// </summary>
    public void Atualizar(List<AdminCreditoRetornoOcorrencia> ocorrencias) => Atualizar(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    /// <summary>
    /// Deletes the occurrences of all listed retornos and keeps those of any other retorno.
    /// </summary>
    public void Remover(List<int> retornosIds) => Remover(_bancoDeDadosAddon.BancoDeDados, o => retornosIds.Contains(o.RetornoId));
}
