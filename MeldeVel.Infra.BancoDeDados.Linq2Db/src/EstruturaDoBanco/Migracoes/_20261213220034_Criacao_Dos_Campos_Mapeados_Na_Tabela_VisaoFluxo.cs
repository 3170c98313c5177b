using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to VisaoFluxo the filters by accounts to leave out and by document type that the cash-flow
/// view maps and its screen sets, each only where it is missing.
/// </summary>
[Migration(20261213220034, "Criação dos campos mapeados na tabela [VisaoFluxo]")]
public class _20261213220034_Criacao_Dos_Campos_Mapeados_Na_Tabela_VisaoFluxo : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VisaoFluxo");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltrarPorContasParaDesconsiderar")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltrarPorTipoDeDocumento")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
