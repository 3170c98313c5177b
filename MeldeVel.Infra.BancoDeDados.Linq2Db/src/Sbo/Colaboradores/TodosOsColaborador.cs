/*
 * Reads employee rows from the logged company's CompanyDb through the Repositorio base, either all
 * of them or the single one matched by a user code. No method here takes another database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Colaboradores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Colaboradores;

/// <summary>
/// Employees of the SAP company (OHEM).
/// </summary>
public class TodosOsColaborador : Repositorio<Colaborador>, ITodosOsColaborador
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsColaborador(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The argument is compared with UsuarioCodigo, and the single row comes from ObterSimplesPor.
    /// </summary>
    public Colaborador ObterPor(int usuarioCodigo) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.UsuarioCodigo == usuarioCodigo);

    public List<Colaborador> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);
}
