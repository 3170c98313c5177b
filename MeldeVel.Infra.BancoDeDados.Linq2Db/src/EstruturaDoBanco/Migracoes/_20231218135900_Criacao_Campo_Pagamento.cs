/*
 * Adds IdentificadorTedJudicial, a nullable text column of up to 50 characters, to the payment
 * table, and Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231218135900, "Criação de Campo Identificador Ted Judicial na Tabela de Pagamento")]
public class _20231218135900_Criacao_Campo_Pagamento : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public _20231218135900_Criacao_Campo_Pagamento()
    {
    }

    public override void Up()
    {
        // Nullable, so the column can be added to a table that already has rows.
        Alter.Table(_nomeDaTabela)
            .AddColumn("IdentificadorTedJudicial").AsString(50).Nullable();
    }

    public override void Down()
    {
        // Any identifiers stored in the column are lost when it is dropped.
        Delete.Column("IdentificadorTedJudicial").FromTable(_nomeDaTabela);
    }
}
