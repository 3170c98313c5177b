/*
 * Reads the line rows of the earlier add-on's layouts and returns every line that belongs to the
 * layout codes it is given.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;

/// <summary>
/// The lines of the file layouts of the earlier add-on (SAP user table @ASPBZ_CNAB_LAYOUT1, by layout code and
/// line), in the logged-in company database.
/// </summary>
public class TodosOsCarteiraLayoutLinhaB1Bank : Repositorio<CarteiraLayoutLinhaB1Bank>, ITodosOsCarteiraLayoutLinhaB1Bank
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsCarteiraLayoutLinhaB1Bank(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Code and LineId are both marked as key, so one layout code repeats across many rows, and
        // LineId tells those rows apart.
        fluentMappingBuilder.Entity<CarteiraLayoutLinhaB1Bank>()
            .HasTableName("@ASPBZ_CNAB_LAYOUT1")
            .Property(x => x.LayoutCodigo).HasColumnName("Code").IsPrimaryKey()
            .Property(x => x.Linha).HasColumnName("LineId").IsPrimaryKey()
            .Property(x => x.Ativo).HasColumnName("U_Ativo")
            .Property(x => x.Campo).HasColumnName("U_nmCampo")
            .Property(x => x.PosicaoIni).HasColumnName("U_psIni")
            .Property(x => x.Tamanho).HasColumnName("U_Tamanho")
            .Property(x => x.Sessao).HasColumnName("U_Sessao");
    }

    /// <summary>
    /// Lines of all the listed layouts come back in one flat list with no order set by this query.
    /// Group them by LayoutCodigo to split them by layout.
    /// </summary>
    public List<CarteiraLayoutLinhaB1Bank> ObterPor(List<string> layoutCodigos) =>
        ObterPor(_empresaLogada.CompanyDb, l => layoutCodigos.Contains(l.LayoutCodigo));
}
