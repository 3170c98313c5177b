/*
 * Adds a nullable integer TransacaoId column to the prefixed TransferenciaParaClienteParcela
 * table, and Down removes it.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230320074126, "Criação do Campo [TransacaoId] na Tabela TransferenciaParaClienteParcela")]
public class _20230320074126_Criacao_De_Campo_Na_Tabela_TransferenciaParaClienteParcela : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("TransferenciaParaClienteParcela");

    public override void Up()
    {
        // Because the column is nullable, it can be added to a table that already has rows without
        // supplying a value for those rows.
        Create.Column("TransacaoId").OnTable(_nomeDaTabela).AsInt32().Nullable();
    }
    public override void Down()
    {
        Delete.Column("TransacaoId").FromTable(_nomeDaTabela);
    }
}
