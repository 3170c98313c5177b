/*
 * Adds a nullable Mensagem column of up to 500 characters to ExtratoProcessamentoHistorico. Down
 * drops the column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20261127160001,
    "Criação do Campo [Mensagem] na Tabela ExtratoProcessamentoHistorico")]
public class _20261127160001_Criacao_Campo_Mensagem_Na_Tabela_ExtratoProcessamentoHistorico : Migration
{
    /// <summary>
    /// The table name comes from PrefixoDaCobranca, not PrefixoDeTabela like the other migrations,
    /// so its prefix may differ from theirs.
    /// </summary>
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ExtratoProcessamentoHistorico");

    public override void Up()
    {
        Create.Column("Mensagem").OnTable(_nomeDaTabela).AsString(500).Nullable();
    }

    public override void Down()
    {
        Delete.Column("Mensagem").FromTable(_nomeDaTabela);
    }
}
