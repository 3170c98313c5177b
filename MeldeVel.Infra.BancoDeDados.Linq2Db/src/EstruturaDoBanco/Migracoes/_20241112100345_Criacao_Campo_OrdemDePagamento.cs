/*
 * Adds the nullable 100-character column UsuarioDescricao to the prefixed OrdemDePagamento table,
 * then fills it for every row with the user name looked up from OUSR. Down drops the column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241112100345, "Criação de Campo [UsuarioDescricao] de OrdemDePagamento")]
public class _20241112100345_Criacao_Campo_OrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OrdemDePagamento");

    public override void Up()
    {

        // The existence check keeps the add from failing when the column is already there. The
        // update below runs in either case.
        if (!Schema.Table(_nomeDaTabela).Column("UsuarioDescricao").Exists())
            Alter.Table(_nomeDaTabela).AddColumn("UsuarioDescricao").AsString(100).Nullable();

        // MAX collapses several OUSR rows with the same USERID into one name. Orders whose
        // CodigoDoUsuario has no match receive null.
        string sql = " UPDATE \"IV_IB_OrdemDePagamento\" set \"UsuarioDescricao\" = (SELECT MAX(\"U_NAME\") FROM \"OUSR\" WHERE \"USERID\" = \"IV_IB_OrdemDePagamento\".\"CodigoDoUsuario\")";

        Execute.Sql(sql);
    }

    public override void Down()
    {
        Delete.Column("UsuarioDescricao").FromTable(_nomeDaTabela);
    }
}
