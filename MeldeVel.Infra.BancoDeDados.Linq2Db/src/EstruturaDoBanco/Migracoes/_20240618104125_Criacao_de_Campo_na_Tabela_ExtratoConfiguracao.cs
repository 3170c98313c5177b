/*
 * Adds the nullable column HabilitarAutenticacaoApiPorContaBacaria to the ExtratoConfiguracao
 * table as FluentMigrator version 20240618104125, and drops it again when that version is rolled
 * back.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240618104125, "Criacao de Campo [HabilitarAutenticacaoApiPorContaBacaria] na Tabela ExtratoConfiguracao")]
public class _20240618104125_Criacao_de_Campo_na_Tabela_ExtratoConfiguracao : Migration
{
    /// <summary>
    /// Set once per instance, so Up and Down address the same table name built by PrefixoDeTabela.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDeTabela("ExtratoConfiguracao");

    public override void Up()
    {
        Create.Column("HabilitarAutenticacaoApiPorContaBacaria").OnTable(_nomeDaTabela).AsBool(false).Nullable();
    }

    public override void Down()
    {
        Delete.Column("HabilitarAutenticacaoApiPorContaBacaria").FromTable(_nomeDaTabela);
    }
}
