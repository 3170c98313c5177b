/*
 * Repository for EmpresaEmailPorProjeto rows in which every read and write goes to the inherited
 * Repositorio methods. Each call passes the database name taken from the injected
 * IBancoDeDadosAddon, so callers never choose the target database. A caller's bancoDeDados or
 * empresaBancoDados string only filters on the BancoDeDadosDaEmpresa column.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal;

public class TodasAsEmpresaEmailPorProjeto : Repositorio<EmpresaEmailPorProjeto>, ITodasAsEmpresaEmailPorProjeto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    
    public TodasAsEmpresaEmailPorProjeto(IControleDeTransacao controleDeTransacao, 
                                         IBancoDeDadosAddon      bancoDeDadosAddon, 
                                         MapeamentoCache         mapeamentoCache) 
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }
    
    /// <summary>
    /// Empty override, so this entity adds no fluent mapping configuration of its own.
    /// </summary>
    protected override void DefinirExtrutura(LinqToDB.Mapping.FluentMappingBuilder fluentMappingBuilder) { }

    public List<EmpresaEmailPorProjeto> ObterPor(string bancoDeDados, List<string> projetos)
    {
        // Keeps rows that match both the company database and one of the given projects; an empty
        // projetos list matches no rows.
        return this.ObterPor(_bancoDeDadosAddon.BancoDeDados, p => p.BancoDeDadosDaEmpresa == bancoDeDados && projetos.Contains(p.Projeto));
    }

    public List<EmpresaEmailPorProjeto> ObterTodos()
    {
        // Passes a null predicate instead of a filter expression.
        return base.ObterPor(_bancoDeDadosAddon.BancoDeDados, null!);
    }

    public void Incluir(EmpresaEmailPorProjeto[] emailsPorProjeto)
    {
        this.Incluir(_bancoDeDadosAddon.BancoDeDados, emailsPorProjeto);
    }

    public void Atualizar(EmpresaEmailPorProjeto[] emailsPorProjeto)
    {
        this.Atualizar(_bancoDeDadosAddon.BancoDeDados, emailsPorProjeto);
    }

    public void Remover(EmpresaEmailPorProjeto[] emailsPorProjeto)
    {
        base.Remover(_bancoDeDadosAddon.BancoDeDados, emailsPorProjeto);
    }

    public List<EmpresaEmailPorProjeto> ObterTodosPor(string empresaBancoDados)
    {
        // The explicit cast makes the lambda bind to the Expression<Func<EmpresaEmailPorProjeto,
        // bool>> overload of ObterPor.
        return this.ObterPor(_bancoDeDadosAddon.BancoDeDados, (Expression<Func<EmpresaEmailPorProjeto, bool>>)(s => s.BancoDeDadosDaEmpresa == empresaBancoDados))!;
    }
}
