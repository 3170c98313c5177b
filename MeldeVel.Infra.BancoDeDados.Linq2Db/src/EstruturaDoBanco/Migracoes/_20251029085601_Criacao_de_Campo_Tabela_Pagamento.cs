/*
 * Adds a nullable LinkComprovante text column to Pagamento on Up and drops it, with its contents,
 * on Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20251029085601, "Criação dos Campos [LinkComprovante] na Tabela Pagamento")]
public class _20251029085601_Criacao_de_Campo_Tabela_Pagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        // Values must fit in 500 characters, and rows that already exist get null.
        Create.Column("LinkComprovante").OnTable(_nomeDaTabela).AsString(500).Nullable();
    }

    public override void Down()
    {
        Delete.Column("LinkComprovante").FromTable(_nomeDaTabela);
    }
}
