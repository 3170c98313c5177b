/*
 * Reads exchange rates from table ORTT in the logged-in company's database. The mapping treats
 * RateDate and Currency together as the key. Every date filter compares RateDate with
 * dataTaxa.Date, so any time of day on the argument is dropped before the comparison.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;

/// <summary>
/// The exchange rates of the SAP company (ORTT), in the logged-in company database.
/// </summary>
public class TodasAsTaxaDeCambio : Repositorio<TaxaDeCambio>, ITodasAsTaxaDeCambio
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsTaxaDeCambio(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<TaxaDeCambio>()
            .HasTableName("ORTT")
            .Property(t => t.DataTaxa).HasColumnName("RateDate").IsPrimaryKey()
            .Property(t => t.Moeda).HasColumnName("Currency").IsPrimaryKey()
            .Property(t => t.Taxa).HasColumnName("Rate")
            .Property(t => t.DataSource).HasColumnName("DataSource")
            .Property(t => t.Usuario).HasColumnName("UserSign");
    }

    /// <summary>
    /// Returns the rates for one day, limited to the currencies in moeda. An empty list matches no
    /// row, so the result is empty.
    /// </summary>
    public List<TaxaDeCambio> ObterPor(List<string> moeda, DateTime dataTaxa) =>
        ObterPor(_empresaLogada.CompanyDb, t => moeda.Contains(t.Moeda) && t.DataTaxa == dataTaxa.Date);

    public List<TaxaDeCambio> ObterPor(DateTime dataTaxa) => ObterPor(_empresaLogada.CompanyDb, t => t.DataTaxa == dataTaxa.Date);

    /// <summary>
    /// Returns every row of ORTT, for all currencies and days, in whatever order the database
    /// returns them.
    /// </summary>
    public List<TaxaDeCambio> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);

    public List<TaxaDeCambio> ObterPorMoedaEData(string moeda, DateTime dataTaxa) =>
        ObterPor(_empresaLogada.CompanyDb, t => t.Moeda == moeda && t.DataTaxa == dataTaxa.Date);
}
