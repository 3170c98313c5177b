/*
 * Adds a nullable Int16 column, DiasParaBuscaAutomaticaDeDda, to the prefixed ContratoDePagamento
 * table. Down drops it again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241101074015, "Criação de campo [DiasParaBuscaAutomaticaDeDda] na tabela [IV_IB_ContratoDePagamento]")]
public class _20241101074015_Criacao_Campo_DiasBuscaDDA_Tabela_ContratoDePagamento : Migration
{
    private readonly string _nomeDaTabelaDeContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");
    public override void Up()
    {
		// Because the column is nullable and has no default, existing contract rows hold null
		// until a value is written.
		Create.Column("DiasParaBuscaAutomaticaDeDda").OnTable(_nomeDaTabelaDeContratoDePagamento).AsInt16().Nullable();
	}

    public override void Down()
    {
        Delete.Column("DiasParaBuscaAutomaticaDeDda").FromTable(_nomeDaTabelaDeContratoDePagamento);
    }
}
