using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Recreates the card receipt view, so that a database that ran the earlier recreations with a
/// view lacking the receipt's columns (Id, DocNumero, Parcela, Baixado, ...) gets them.
/// </summary>
[Migration(20261213220035, "Recriação da View View_ComprovanteDeCartaoSap")]
public class _20261213220035_Recriacao_view_ComprovanteDeCartao_SAP : Migration
{
    private const string NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapSql = "_20261213220035_Recriacao_Da_View_ComprovanteDeCartaoSap_Sql.sql";
    private const string NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapHana = "_20261213220035_Recriacao_Da_View_ComprovanteDeCartaoSap_Hana.sql";

    public override void Up()
    {
        Execute.Sql("DROP VIEW \"IV_IB_View_ComprovanteDeCartaoSap\"");
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapSql);
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(NomeDoArquivoDeScriptParaViewComprovanteDeCartaoSapHana);
    }

    /// <summary>
    /// Puts back the earlier recreation's view, which reads no add-on table, so that going further
    /// down can drop the receipt table (IV_IB_ComprovanteDeCartao) that this view reads.
    /// </summary>
    public override void Down()
    {
        Execute.Sql("DROP VIEW \"IV_IB_View_ComprovanteDeCartaoSap\"");
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript("_20190404113201_Recriacao_Da_View_ComprovanteDeCartaoSap_Sql.sql");
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript("_20190404113201_Recriacao_Da_View_ComprovanteDeCartaoSap_Hana.sql");
    }
}
