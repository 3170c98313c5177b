/*
 * Resets two image-related columns to 0 on every row of a billing table, running the same
 * statement only for SQL Server and Hana targets.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241104120501, "Atualização do Campo [DiaBuscaDocumento] na tabela ContractBank")]
public class _20241104120501_Atualizacao_Campo_na_Tabela_ContractBank : FluentMigrator.Migration
{
    /// <summary>
    /// This field is static because the instance field initializer below reads it, and C# does not
    /// allow one instance field initializer to read another.
    /// </summary>
    private static readonly string NomeDaTabela = PrefixoDaCobranca("ContractBank");

    private readonly string _sqlUpdate = @$"UPDATE ""{NomeDaTabela}"" SET ""UseCustomImageForBanks"" = 0, ""CustomImageForBanksId"" = 0";

    public override void Up()
    {
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(_sqlUpdate);
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(_sqlUpdate);
    }
    public override void Down()
    {
    }
}
