/*
 * Adds the nullable integer column CodigoDaFilial to ExtratoConfiguracaoContas, and Down removes
 * it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240110115600, "Criação do campo CodigoDaFilial na Tabela ExtratoConfiguracaoContas")]
public class _20240110115600_Criacao_de_Campo_Tabela_ExtratoConfiguracaoContas : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoContas");

    public override void Up()
    {
        // Nullable, so existing rows are left without a branch value.
        Create.Column("CodigoDaFilial").OnTable(_nomeDaTabela)
            .AsInt32().Nullable();
    }

    public override void Down()
    {
        // Dropping the column loses any branch codes stored in it.
        Delete.Column("CodigoDaFilial").FromTable(_nomeDaTabela);
    }
}
