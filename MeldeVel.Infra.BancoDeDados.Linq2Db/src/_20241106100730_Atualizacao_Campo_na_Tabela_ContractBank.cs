/*
 * A data migration that changes layout code 712_Cnab400 to 712_Cnab400_INV in the prefixed
 * ContractBank table. It sets both LayoutRemittance and LayoutReturn on rows whose
 * LayoutRemittance held the old code. The same statement runs on SQL Server and HANA, and Down
 * leaves the data unchanged.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;


[Migration(20241106100730, "Atualização do Campo [LayoutRemittance,LayoutReturn] na tabela ContractBank")]
public class _20241106100730_Atualizacao_Campo_na_Tabela_ContractBank : FluentMigrator.Migration
{

    private readonly string _sqlUpdate = $"UPDATE \"{NomeDaTabela}\" SET \"LayoutRemittance\" = '712_Cnab400_INV', \"LayoutReturn\" = '712_Cnab400_INV' WHERE \"LayoutRemittance\" ='712_Cnab400'";

    public override void Up()
    {
        IfDatabase(SqlServerForMigration).Execute.Sql(_sqlUpdate);
        IfDatabase(HanaForMigration).Execute.Sql(_sqlUpdate);
    }

    /// <summary>
    /// Because this field is static, it is initialized before the instance field _sqlUpdate that
    /// interpolates it, even though it is declared later.
    /// </summary>
    private static readonly string NomeDaTabela = PrefixoDaCobranca("ContractBank");
    public override void Down()
    {
    }
}
