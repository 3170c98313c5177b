/*
 * Stores, for each payment method, which type of payment means it is bound to, in a prefixed table
 * of the logged company's database. Every public method passes that database to the base
 * repository. The payment method is the row's only key, so removal and update find the row by it
 * alone. An update changes nothing but the payment means type.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;

/// <summary>
/// The payment means bound to each SAP payment method (IV_IB_FormaDePagamentoPorMeioDePagamento),
/// one row a payment method.
/// </summary>
public class TodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto : Repositorio<VinculoDeFormaDePgtoEMeioDePgto>,
    ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Only the table name and the key are set here; the other properties get no explicit mapping
    /// in this method.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<VinculoDeFormaDePgtoEMeioDePgto>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FormaDePagamentoPorMeioDePagamento"))
            .Property(v => v.FormaDePagamento).IsPrimaryKey();
    }

    public List<VinculoDeFormaDePgtoEMeioDePgto> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public void Incluir(VinculoDeFormaDePgtoEMeioDePgto formaDePgtoEMeioDeMeio) => Incluir(_empresaLogada.CompanyDb, formaDePgtoEMeioDeMeio);

    /// <summary>
    /// Only the argument's payment method is used to find the row, and the rest of the object is
    /// ignored.
    /// </summary>
    public void Remover(VinculoDeFormaDePgtoEMeioDePgto formaDePgtoEMeioDeMeio) =>
        Remover(_empresaLogada.CompanyDb, v => v.FormaDePagamento == formaDePgtoEMeioDeMeio.FormaDePagamento);

    public VinculoDeFormaDePgtoEMeioDePgto ObterPor(string formaPgto) => ObterSimplesPor(_empresaLogada.CompanyDb, v => v.FormaDePagamento == formaPgto);

    /// <summary>
    /// One UPDATE writes TipoDoMeioPagamento to the row with the same payment method; the row count
    /// that Update returns is not checked here.
    /// </summary>
    public void Atualizar(VinculoDeFormaDePgtoEMeioDePgto obj) =>
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(v => v.FormaDePagamento == obj.FormaDePagamento)
            .Set(v => v.TipoDoMeioPagamento, obj.TipoDoMeioPagamento)
            .Update());

    /// <summary>
    /// Several payment methods can be bound to the same type, so more than one row can match this
    /// filter.
    /// </summary>
    public VinculoDeFormaDePgtoEMeioDePgto ObterPorMeioDePgto(TiposDeMeioPagamento tipoDeMeioDePagamento) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, v => v.TipoDoMeioPagamento == tipoDeMeioDePagamento);
}
