/*
 * A repository for PontosDeVendaDoContrato rows in the logged company's CompanyDb. Rows are read
 * in bulk by a list of contract codes compared with ContratoCodigo. Include, update and remove
 * each take a list, convert it to an array and call the matching base Repositorio overload.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.PontosDeVenda;

/// <summary>
/// The points of sale of the card contracts (IV_IB_PontosDeVendaDoContrato), in the company database.
/// </summary>
public class TodosPontosDeVendaDoContrato : Repositorio<PontosDeVendaDoContrato>, ITodosPontosDeVendaDoContrato
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosPontosDeVendaDoContrato(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// An empty contratosCodigos list matches no points of sale. There is no overload for a single
    /// contract here, so one code is passed as a list of one.
    /// </summary>
    public List<PontosDeVendaDoContrato> ObterTodosPorContrato(List<int> contratosCodigos) => ObterPor(_empresaLogada.CompanyDb, p => contratosCodigos.Contains(p.ContratoCodigo));

    /// <summary>
    /// The three writes follow the same pattern: ToArray copies the list, and a null list throws
    /// before the database is reached.
    /// </summary>
    public void Incluir(List<PontosDeVendaDoContrato> pontosDeVenda) => Incluir(_empresaLogada.CompanyDb, pontosDeVenda.ToArray());

    public void Atualizar(List<PontosDeVendaDoContrato> pontosDeVenda) => Atualizar(_empresaLogada.CompanyDb, pontosDeVenda.ToArray());

    public void Remover(List<PontosDeVendaDoContrato> pontosDeVenda) => Remover(_empresaLogada.CompanyDb, pontosDeVenda.ToArray());
}
