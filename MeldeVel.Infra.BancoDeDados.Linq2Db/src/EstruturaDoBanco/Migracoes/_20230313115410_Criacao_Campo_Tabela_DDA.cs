/*
 * Adds a nullable integer NumeroBoleto column to the prefixed DDA table, and Down removes it.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230313115410, "Criação do Campo [NumeroBoleto] na Tabela de DDA")]
public class _20230313115410_Criacao_Campo_Tabela_DDA : Migration
{
    private readonly string _nomeDaTabelaDeDda = PrefixoDeTabela("DDA");

    public override void Up()
    {
        // The column must be nullable because existing rows get no value here; a later version
        // fills it.
        Alter.Table(_nomeDaTabelaDeDda).AddColumn("NumeroBoleto").AsInt32().Nullable();
    }
    public override void Down()
    {
        Delete.Column("NumeroBoleto").FromTable(_nomeDaTabelaDeDda);
    }
}
