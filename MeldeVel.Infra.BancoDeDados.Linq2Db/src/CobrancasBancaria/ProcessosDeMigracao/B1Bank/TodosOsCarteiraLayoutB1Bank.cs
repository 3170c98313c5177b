/*
 * Reads the earlier add-on's layout header rows, one per Code, and returns those whose code is in
 * a given list of wallet codes.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;

/// <summary>
/// The file layouts of the earlier add-on (SAP user table @ASPBZ_CNAB_LAYOUT, keyed by the wallet code), in the
/// logged-in company database.
/// </summary>
public class TodosOsCarteiraLayoutB1Bank : Repositorio<CarteiraLayoutB1Bank>, ITodosOsCarteiraLayoutB1Bank
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsCarteiraLayoutB1Bank(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<CarteiraLayoutB1Bank>()
            .HasTableName("@ASPBZ_CNAB_LAYOUT")
            .Ignore(x => x.LinhasLayout)
            .Property(x => x.CarteiraCodigo).HasColumnName("Code").IsPrimaryKey()
            .Property(x => x.Banco).HasColumnName("U_cdBanco")
            .Property(x => x.NomeDoBanco).HasColumnName("U_nmBanco")
            .Property(x => x.Carteira).HasColumnName("U_numCart")
            .Property(x => x.Layout).HasColumnName("U_TamLay");
    }

    /// <summary>
    /// Runs one query for many wallet codes. Codes absent from the table give no row, so the result
    /// may be shorter than the list.
    /// </summary>
    public List<CarteiraLayoutB1Bank> ObterPor(List<string> carteiraCodigos) =>
        ObterPor(_empresaLogada.CompanyDb, l => carteiraCodigos.Contains(l.CarteiraCodigo));
}
