/*
 * Reads and writes ComprovanteDeCartaoLog rows for the logged company's CompanyDb. It offers a
 * single lookup by Id, every entry of one receipt by ComprovanteId, and a full listing. Callers
 * pass lists to Incluir and Remover, and these are converted to arrays before the base overloads
 * receive them.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao;

/// <summary>
/// The log of each card receipt (IV_IB_ComprovanteDeCartaoLog), in the company database.
/// </summary>
public class TodosComprovanteDeCartaoLog : Repositorio<ComprovanteDeCartaoLog>, ITodosComprovanteDeCartaoLog
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosComprovanteDeCartaoLog(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// ObterSimplesPor returns one entry matched by the log's own Id. ObterPorComprovante, below,
    /// returns every entry whose ComprovanteId matches.
    /// </summary>
    public ComprovanteDeCartaoLog ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, l => l.Id == codigo);

    public List<ComprovanteDeCartaoLog> ObterPorComprovante(int comprovanteId) =>
        ObterPor(_empresaLogada.CompanyDb, l => l.ComprovanteId == comprovanteId);

    public List<ComprovanteDeCartaoLog> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// ToArray copies the list into a new array, so the caller's list is not handed to the base. A
    /// null list throws ArgumentNullException before any database call is made.
    /// </summary>
    public void Incluir(List<ComprovanteDeCartaoLog> comprovanteDeCartaoLog) => Incluir(_empresaLogada.CompanyDb, comprovanteDeCartaoLog.ToArray());

    public void Remover(List<ComprovanteDeCartaoLog> comprovanteDeCartaoLog) => Remover(_empresaLogada.CompanyDb, comprovanteDeCartaoLog.ToArray());
}
