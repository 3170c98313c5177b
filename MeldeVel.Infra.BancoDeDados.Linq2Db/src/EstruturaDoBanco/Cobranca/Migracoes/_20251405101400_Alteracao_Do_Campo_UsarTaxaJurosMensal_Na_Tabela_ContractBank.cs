/*
 * Sets the CheckIfCodeInterest flag to 0 on ContractBank rows whose BankKey matches the AbsEntry
 * of an ODSC row with BankCode '341'. ODSC is read from the connected company's database. The SQL
 * is written with SQL Server cross-database names and rewritten for HANA before it runs.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

using MeldeVel.Dominio.ContextoDaAplicacao;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

using LinqToDB;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20251405101400, "Alteração do campo UsarTaxaJurosMensal na tabela ContractBank")]
public class _20251405101400_Alteracao_Do_Campo_UsarTaxaJurosMensal_Na_Tabela_ContractBank : Migration
{
    public override void Up()
    {
        IEmpresaDoSapConectada empresa = this.ResolveParaDb<IEmpresaDoSapConectada>();
        // Doubles any embedded double quote so the company database name stays a single quoted
        // identifier inside the SQL text.
        var compdb = empresa.CompanyDb?.Replace("\"", "\"\"");
        string sql = @$"UPDATE ""{NomeDaTabela}"" SET ""{NomeDaTabela}"".""CheckIfCodeInterest"" = 0 WHERE ""{NomeDaTabela}"".""BankKey"" IN (SELECT ""{compdb}""..""ODSC"".""AbsEntry"" FROM ""{compdb}""..""ODSC"" WHERE ""{compdb}""..""ODSC"".""BankCode"" = '341')";
        // On HANA, "db".."ODSC" becomes "db"."ODSC". Every ".." in this string is such a
        // qualifier, so the global Replace changes nothing else.
        if(empresa.IsHana)
            sql = sql.Replace("..", ".");
        base.Execute.Sql(sql);
    }

    public override void Down() { }

    private static readonly string NomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ContractBank");

}
