/*
 * A data migration that changes LayoutRemessa from 712_Cnab400 to 712_Cnab400_INV in the prefixed
 * ContractBankLicense table. The same statement runs on SQL Server and HANA, and Down makes no
 * change.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

[Migration(20241106101301, "Atualização do Campo [LayoutRemessa] na tabela ContractBankLicense")]
public class _20241106101301_Atualizacao_Campo_na_Tabela_ContractBankLicense : FluentMigrator.Migration
{

    private readonly string _sqlUpdate = $"UPDATE \"{NomeDaTabela}\" SET \"LayoutRemessa\" = '712_Cnab400_INV' WHERE \"LayoutRemessa\" ='712_Cnab400'";

    public override void Up()
    {
        IfDatabase(SqlServerForMigration).Execute.Sql(_sqlUpdate);
        IfDatabase(HanaForMigration).Execute.Sql(_sqlUpdate);
    }

    /// <summary>
    /// Because this field is static, it is set before the instance field _sqlUpdate interpolates
    /// it, despite being declared afterward.
    /// </summary>
    private static readonly string NomeDaTabela = PrefixoDaCobranca("ContractBankLicense");
    public override void Down()
    {
    }
}
