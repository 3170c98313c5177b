/*
 * Adds a nullable 100-character TransacaoId column to the prefixed MovimentosDeCartao table, and
 * Down drops it. The prefix is applied to the bare constant each time.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
[Migration(20221123154001, "Criacao campo [TransacaoId] na Tabela MovimentosDeCartao")]
public class _20221123154001_Criacao_Campo_TransacaoId_Na_Tabela_MovimentosDeCartao : Migration
{
    const string _nomeDaTabla = "MovimentosDeCartao";

    public override void Up()
    {
        Create.Column("TransacaoId").OnTable(_nomeDaTabla.PrefixoDeTabela()).AsString(100).Nullable();
    }

    public override void Down()
    {
        Delete.Column("TransacaoId").FromTable(_nomeDaTabla.PrefixoDeTabela());
    }
}
