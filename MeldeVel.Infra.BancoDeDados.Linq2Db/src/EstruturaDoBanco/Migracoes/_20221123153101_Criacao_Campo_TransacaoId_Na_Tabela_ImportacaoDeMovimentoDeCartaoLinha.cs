/*
 * Adds a nullable TransacaoId string column of length 100 to the prefixed
 * ImportacaoDeMovimentoDeCartaoLinha table. Down removes it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
[Migration(20221123153101, "Criacao campo [TransacaoId] na Tabela ImportacaoDeMovimentoDeCartaoLinha")]
public class _20221123153101_Criacao_Campo_TransacaoId_Na_Tabela_ImportacaoDeMovimentoDeCartaoLinha : Migration
{
    /// <summary>
    /// Holds the bare name. The prefix is applied at each use.
    /// </summary>
    const string _nomeDaTabla = "ImportacaoDeMovimentoDeCartaoLinha";

    public override void Up()
    {
        Create.Column("TransacaoId").OnTable(_nomeDaTabla.PrefixoDeTabela()).AsString(100).Nullable();
    }

    public override void Down()
    {
        Delete.Column("TransacaoId").FromTable(_nomeDaTabla.PrefixoDeTabela());
    }
}
