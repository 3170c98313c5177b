/*
 * Adds Ocorrencia, a nullable text column of up to 100 characters, to the payment table, and Down
 * drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231221085900, "Criação de Coluna Ocorrencia na Tabela de Pagamento")]
public class _20231221085900_Criacao_Campo_Tabela_De_Pagamentos : Migration
{
    private readonly string _nomeDaTabelaParametro =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public _20231221085900_Criacao_Campo_Tabela_De_Pagamentos()
    {
    }

    public override void Up()
    {
        // Create.Column here adds a column to an existing table, just as Alter.Table.AddColumn
        // does in the other steps.
        Create.Column("Ocorrencia").OnTable(_nomeDaTabelaParametro)
            .AsString(100).Nullable();
    }

    public override void Down()
    {
        // Removing the column also discards its values.
        Delete.Column("Ocorrencia").FromTable(_nomeDaTabelaParametro);
    }
}
