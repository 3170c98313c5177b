/*
 * FluentMigrator migration that adds a nullable four-character string column, PaisDoBanco, to the
 * contract table and drops it on rollback.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20160516145301)]
public class _20160516145301_Criacao_Campo_Pais_Do_Banco_No_Contrato_de_Pagamento : Migration
{
    public override void Down()
    {
        Delete.Column("PaisDoBanco").FromTable(_20151012104243_Criar_tabela_de_Contrato.TabelaDeContrato);
    }

    public override void Up()
    {
        Alter
            .Table(_20151012104243_Criar_tabela_de_Contrato.TabelaDeContrato)
            .AddColumn("PaisDoBanco")
            .AsString(4)
            .Nullable();
    }
}
