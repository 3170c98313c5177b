/*
 * Adds the column ConsideraCodigoOperacaoAoIdentificarConta to ExtratoConfiguracao on Up and drops
 * it on Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20251020132701, "Criacao de Campo [ConsideraCodigoOperacaoAoIdentificarConta] na Tabela ExtratoConfiguracao")]
public class _20251020132701_Criacao_de_Campo_na_Tabela_ExtratoConfiguracao : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

    public override void Up()
    {
        Create.Column("ConsideraCodigoOperacaoAoIdentificarConta").OnTable(_nomeDaTabela).AsBool(false).Nullable();
    }

    public override void Down()
    {
        // Dropping the column discards every value stored in it, so rolling back and then forward
        // again does not bring earlier values back.
        Delete.Column("ConsideraCodigoOperacaoAoIdentificarConta").FromTable(_nomeDaTabela);
    }
}
