/*
 * Adds four nullable fields to the prefixed CompanyLocal table: two booleans and two texts of 200
 * and 4000 characters. Each one goes through ExtencoesParaMigration.CriarCampoSeNaoExiste, and
 * Down deletes all four.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

#pragma warning disable CS8618

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261121_170001, "Criação dos campos de mensagem de e-mail de outros recebíveis [AssuntoEmailOutrosRecebiveisCustom,EmailAssuntoOutrosRecebiveisCustom,MensagemEmailOutrosRecebiveisCustom,EmailMensagemOutrosRecebiveisCustom] na Tabela [CompanyLocal]")]
public class _20261121170001_Criacao_De_Campos_De_Mensagem_De_Email_De_Outros_Recebiveis_Na_Tabela_CompanyLocal : Migration
{

    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CompanyLocal");

    public override void Up()
    {
        // When the helper returns null, the ?. skips the type and nullability calls for that
        // field. Otherwise the column is typed as a nullable boolean.
        ExtencoesParaMigration
            .CriarCampoSeNaoExiste(this, _nomeDaTabela, "AssuntoEmailOutrosRecebiveisCustom")?
            .AsBoolean().Nullable();

        ExtencoesParaMigration
            .CriarCampoSeNaoExiste(this, _nomeDaTabela, "EmailAssuntoOutrosRecebiveisCustom")?
            .AsString(200).Nullable();

        ExtencoesParaMigration
            .CriarCampoSeNaoExiste(this, _nomeDaTabela, "MensagemEmailOutrosRecebiveisCustom")?
            .AsBoolean().Nullable();

        // Like the other fields it stays nullable, so existing CompanyLocal rows need no value.
        ExtencoesParaMigration
            .CriarCampoSeNaoExiste(this, _nomeDaTabela, "EmailMensagemOutrosRecebiveisCustom")?
            .AsString(4000).Nullable();
    }

    /// <summary>
    /// Each column is removed without an existence check, in the same order Up adds them.
    /// </summary>
    public override void Down()
    {
        Delete
            .Column("AssuntoEmailOutrosRecebiveisCustom")
            .FromTable(_nomeDaTabela);

        Delete
            .Column("EmailAssuntoOutrosRecebiveisCustom")
            .FromTable(_nomeDaTabela);

        Delete
            .Column("MensagemEmailOutrosRecebiveisCustom")
            .FromTable(_nomeDaTabela);

        Delete
            .Column("EmailMensagemOutrosRecebiveisCustom")
            .FromTable(_nomeDaTabela);
    }
}
