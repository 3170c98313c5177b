using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to AdministracaoCreditoScore the bureau's answer as it came (JsonDeRetorno, shown by the
/// credit-analysis screen), where it is missing: a large text, NCLOB on HANA and nvarchar(MAX) on
/// SQL Server.
/// </summary>
[Migration(20261213220041, "Criação do campo JsonDeRetorno na tabela [AdministracaoCreditoScore]")]
public class _20261213220041_Criacao_Do_Campo_JsonDeRetorno_Na_Tabela_AdministracaoCreditoScore : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScore");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "JsonDeRetorno", ConstantesDoBancoDados.HanaForMigration)?.AsCustom("NCLOB").Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "JsonDeRetorno", ConstantesDoBancoDados.SqlServerForMigration)?.AsCustom("nvarchar(MAX)").Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
