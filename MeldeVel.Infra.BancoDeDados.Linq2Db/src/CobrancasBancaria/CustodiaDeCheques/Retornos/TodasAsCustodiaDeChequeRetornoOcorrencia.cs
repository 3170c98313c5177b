/*
 * Reads and writes the occurrence rows of cheque custody returns through the base repository,
 * always on the add-on database connection held in _bancoDeDadosAddon. Each public method adapts
 * its list argument to the base call: entity lists become arrays, and id lists become a Contains
 * predicate on RetornoId.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos;

/// <summary>
/// Occurrences of the cheque custody returns (IV_IB_CustodiaDeChequeRetornoOcorrencia), in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRetornoOcorrencia : Repositorio<CustodiaDeChequeRetornoOcorrencia>, ITodasAsCustodiaDeChequeRetornoOcorrencia
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRetornoOcorrencia(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<CustodiaDeChequeRetornoOcorrencia> ObterPor(int retornoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, o => o.RetornoId == retornoId);

    /// <summary>
    /// A null list throws on ToArray before any database call; Atualizar and Remover below behave
    /// the same way.
    /// </summary>
    public void Incluir(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias) => Incluir(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    public void Atualizar(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias) => Atualizar(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    public void Remover(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias) => Remover(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    /// <summary>
    /// Deletes by return rather than by entity: ids [4, 9] remove every occurrence of returns 4 and
    /// 9, and an empty list matches no row.
    /// </summary>
    public void Remover(List<int> retornosIds) => Remover(_bancoDeDadosAddon.BancoDeDados, o => retornosIds.Contains(o.RetornoId));
}
