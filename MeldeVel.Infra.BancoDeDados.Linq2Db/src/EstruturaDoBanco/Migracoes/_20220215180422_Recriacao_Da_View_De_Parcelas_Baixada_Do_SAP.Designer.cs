using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220215180422L, "Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP")]
    public class _20220215180422_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP : Migration
    {
        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL =
            "_20220215180422_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Sql.sql";

        private readonly string _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana =
            "_20220215180422_Recriacao_Da_View_De_Parcelas_Baixada_Do_SAP_Hana.sql";

        public override void Up()
        {
            Execute.Sql("DROP VIEW \"IV_IB_View_ParcelaBaixadaDoSap\"");

            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.EmbeddedScript(
                _nomeDoArquivoDeScriptParaAlteracaoDaView_SQL);

            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.EmbeddedScript(
                _nomeDoArquivoDeScriptParaAlteracaoDaView_Hana);
        }

        public override void Down()
        {
        }
    }
}
