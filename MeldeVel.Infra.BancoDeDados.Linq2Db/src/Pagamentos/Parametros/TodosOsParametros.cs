/*
 * Keeps the payment module's parameters in the logged company's database, reading, inserting,
 * updating and removing them through the base repository. When several rows exist, Obter returns
 * the one with the lowest Id.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parametros;

/// <summary>
/// The payment module's parameters (IV_IB_Parametro): one row for the company.
/// </summary>
public class TodosOsParametros : Repositorio<Parametro>, ITodosOsParametros
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsParametros(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The first row; null while the parameters were never saved.
    /// </summary>
    public Parametro Obter() => ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela.OrderBy(p => p.Id).FirstOrDefault());

    /// <summary>
    /// The generated Id is written back onto the parameter given; the method returns nothing.
    /// </summary>
    public void Incluir(Parametro parametro) => parametro.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, parametro));

    public void Atualizar(Parametro parametro) => Atualizar(_empresaLogada.CompanyDb, parametro);

    public void Remover(Parametro parametro) => Remover(_empresaLogada.CompanyDb, parametro);
}
