/*
 * Changes the QueryNfse column of the BillOfExchange table to a nullable string of up to 500
 * characters.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250909103700, "Alteração do tamanho do campo QueryNfse na tabela BillOfExchange")]
public class _20250909103700_Alteracao_de_campo_QueryNFSe_na_tabela_BillOfExchange : Migration
{
    /// <summary>
    /// Because the field is static, the prefix helper runs once for the type rather than once for
    /// each instance.
    /// </summary>
    private static readonly string NomeDaTabela = PrefixoDaCobranca("BillOfExchange");
    public override void Down() { }

    public override void Up()
    {
        Alter.Table(NomeDaTabela)
            .AlterColumn("QueryNfse").AsString(500).Nullable();
    }
}
