/*
 * Adds a nullable text column NumeroDeControle, up to 50 characters, to the RenegociacaoParcela
 * table named through PrefixoDaCobranca, and Down drops it again.
 */
using FluentMigrator;
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

#pragma warning disable CS8618
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261027_105601, "Criação campo [NumeroDeControle] na tabela de [RenegociacaoParcela]")]
public class _20261027105601_Criacao_Campo_NumeroDeControle_Na_Tabela_De_RenegociacaoParcela : Migration
{
    /// <summary>
    /// The name is resolved once per migration instance, so Up and Down address the same prefixed
    /// table.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParcela");

    public override void Up()
    {
        Alter
            .Table(_nomeDaTabela)
            .AddColumn("NumeroDeControle")
            .AsString(50).Nullable();
    }

    public override void Down()
    {
        Delete
            .Column("NumeroDeControle")
            .FromTable(_nomeDaTabela);
    }
}
