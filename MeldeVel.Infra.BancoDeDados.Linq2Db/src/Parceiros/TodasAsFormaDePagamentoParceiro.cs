/*
 * Reads pairs of business partner and payment method code from CRD2, either all of them or those
 * of one partner. Reads use the given database or, when the name is null, the logged company's.
 * There are no writes.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// The payment methods allowed to each business partner in SAP (CRD2).
/// </summary>
public class TodasAsFormaDePagamentoParceiro : Repositorio<FormaDePagamentoParceiro>, ITodasAsFormaDePagamentoParceiro
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsFormaDePagamentoParceiro(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Only the table and the two columns are mapped, and no primary key is declared.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<FormaDePagamentoParceiro>()
            .HasTableName("CRD2")
            .Property(f => f.CodigoParceiro).HasColumnName("CardCode")
            .Property(f => f.CodigoPagamento).HasColumnName("PymCode");
    }

    public List<FormaDePagamentoParceiro> ObterTodas(string bancoDeDados = null) =>
        ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);

    public List<FormaDePagamentoParceiro> ObterTodasPor(string codigoDoParceiro, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, f => f.CodigoParceiro == codigoDoParceiro);
}
