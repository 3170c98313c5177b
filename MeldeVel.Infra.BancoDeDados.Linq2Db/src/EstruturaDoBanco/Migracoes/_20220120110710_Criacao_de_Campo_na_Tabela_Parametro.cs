/*
 * Adds two nullable ANSI string columns to the Parametro table for a custom email subject template
 * and a custom message template, 400 and 4000 characters long, and drops both on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220120110710L, "Criação do Campos [ EmailAssuntoCustomizadoTemplate, EmailMensagemCustomizadaTemplate] na tabela Parametro")]
    public class _20220120110710_Criacao_de_Campo_na_Tabela_Parametro : Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

        public override void Up()
        {
            // Both columns are nullable, so existing Parametro rows need no value when the columns
            // are added.
            Alter.Table(_nomeDaTabela)
                .AddColumn("EmailAssuntoCustomizadoTemplate")
                    .AsAnsiString(400).Nullable()
                .AddColumn("EmailMensagemCustomizadaTemplate")
                    .AsAnsiString(4000).Nullable();
        }

        public override void Down()
        {
            // Each column is dropped with its own statement.
            Delete.Column("EmailAssuntoCustomizadoTemplate").FromTable(_nomeDaTabela);
            Delete.Column("EmailMensagemCustomizadaTemplate").FromTable(_nomeDaTabela);
        }
    }
}
