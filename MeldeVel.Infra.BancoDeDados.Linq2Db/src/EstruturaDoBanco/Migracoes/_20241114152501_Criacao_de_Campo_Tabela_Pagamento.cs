/*
 * Adds a nullable 50-character IBAN column to the prefixed Pagamento table. Down removes it again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241114152501, "Criação do Campo [IBAN] na Tabela Pagamento")]
public class _20241114152501_Criacao_de_Campo_Tabela_Pagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Down()
    {
        Delete.Column("IBAN").FromTable(_nomeDaTabela);
    }

    public override void Up()
    {
        // Nullable with no default, so existing rows read null.
        Create.Column("IBAN").OnTable(_nomeDaTabela).AsString(50).Nullable();
    }
}
