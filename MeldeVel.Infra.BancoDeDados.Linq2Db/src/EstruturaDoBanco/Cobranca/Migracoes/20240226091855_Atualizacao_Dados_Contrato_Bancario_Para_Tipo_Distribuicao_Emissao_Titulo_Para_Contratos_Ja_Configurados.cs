/*
 * Fills TipoEmissaoDistribuicaoTitulo on every row of the prefixed ContractBank table, using the
 * row's two existing flag columns. Up builds one UPDATE text and runs it once per database
 * provider. The HANA copy swaps the null-replacement function name. Down does nothing.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240226091855, "Atualização do contratos ja configurado para nova lista de opções de emissão e distribuição do Titulo")]
public class _20240226091855_Atualizacao_Dados_Contrato_Bancario_Para_Tipo_Distribuicao_Emissao_Titulo_Para_Contratos_Ja_Configurados : Migration
{
    public override void Up()
    {
        // String.Replace swaps every ISNULL in the text, so all three CASE branches use IFNULL on
        // HANA. The interpolated codes are already in the string at this point.
        var hanaQuery = ObterQueryAtualizacaoContrato.Replace("ISNULL", "IFNULL");
        var sqlServerQuery = ObterQueryAtualizacaoContrato;

        // Each IfDatabase guard runs its SQL only when the migration targets the matching
        // provider.
        IfDatabase(SqlServerForMigration).Execute.Sql(sqlServerQuery);
        IfDatabase(HanaForMigration).Execute.Sql(hanaQuery);
    }

    /// <summary>
    /// A NULL flag counts as 0. For example, BankEmitBillOfExchange = 1 with
    /// BancoEnviaBoletoPorEmail NULL gives 1 and 0, so the second branch writes 1. A row with flags
    /// 0 and 1 matches no branch, and a CASE without ELSE writes NULL. There is no WHERE clause, so
    /// every row is rewritten.
    /// </summary>
    private string ObterQueryAtualizacaoContrato =>
        $@"UPDATE  ""{_nomeDaTabela}"" 
SET ""TipoEmissaoDistribuicaoTitulo"" = (CASE 
	WHEN ISNULL(""BankEmitBillOfExchange"", 0) = 0 AND ISNULL(""BancoEnviaBoletoPorEmail"", 0) = 0 THEN {EmpresaEmiteEnvia}  --  Empresa emite e envia
	WHEN ISNULL(""BankEmitBillOfExchange"", 0) = 1 AND ISNULL(""BancoEnviaBoletoPorEmail"", 0) = 0 THEN {BancoEmiteEnvia}  -- Banco emite e envia
	WHEN ISNULL(""BankEmitBillOfExchange"", 0) = 1 AND ISNULL(""BancoEnviaBoletoPorEmail"", 0) = 1 THEN {BancoEmiteEnviaEmail}  -- Banco emite e envia e-mail
END)";

    /// <summary>
    /// The UPDATE reads this field each time the property is evaluated.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("ContractBank");

    /// <summary>
    /// Rollback leaves the TipoEmissaoDistribuicaoTitulo values as Up wrote them.
    /// </summary>
    public override void Down()
    {
    }

    /// <summary>
    /// These codes are interpolated as text into the SQL, so changing them changes the values
    /// stored by the UPDATE.
    /// </summary>
    private readonly int EmpresaEmiteEnvia = 0;
    private readonly int BancoEmiteEnvia = 1;
    private readonly int BancoEmiteEnviaEmail = 2;
}
