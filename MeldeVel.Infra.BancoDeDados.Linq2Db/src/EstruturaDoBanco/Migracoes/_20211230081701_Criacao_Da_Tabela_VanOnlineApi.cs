/*
 * Versioned migration that creates a table of API configuration rows. Each row holds version and
 * description text, an Inativo value, an environment type, three authentication key fields, token
 * and process URLs, a stored token with its expiry, a certificate reference, and the last user and
 * change time. Up builds the table and Down drops it, both using the prefixed name held in the
 * field.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20211230081701, "Criação da Tabela VanOnlineApi")]
    public class _20211230081701_Criacao_Da_Tabela_VanOnlineApi : Migration
    {
        /// <summary>
        /// Shared by Up, Down and the constraint name, so all three agree on one prefixed table
        /// name.
        /// </summary>
        private readonly string _nomeDaTabela = "VanOnlineApi".PrefixoDeTabela();

        public override void Up()
        {
            // Only Id is required, as an identity primary key, and the rest are nullable. The key,
            // URL and token columns each allow up to 4000 characters.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_Id")
                .Identity()
                .WithColumn("VersaoApi")
                .AsString(100)
                .Nullable()
                .WithColumn("DescricaoApi")
                .AsString(100)
                .Nullable()
                .WithColumn("Inativo")
                .AsInt32()
                .Nullable()
                .WithColumn("TipoAmbienteApi")
                .AsInt32()
                .Nullable()
                .WithColumn("ChaveAutenticacao1Api")
                .AsString(4000)
                .Nullable()
                .WithColumn("ChaveAutenticacao2Api")
                .AsString(4000)
                .Nullable()
                .WithColumn("ChaveAutenticacao3Api")
                .AsString(4000)
                .Nullable()
                .WithColumn("UrlTokenApi")
                .AsString(4000)
                .Nullable()
                .WithColumn("UrlProcessoApi")
                .AsString(4000)
                .Nullable()
                .WithColumn("TokenApi")
                .AsString(4000)
                .Nullable()
                .WithColumn("ValidadeTokenApi")
                .AsDateTime()
                .Nullable()
                .WithColumn("CertificadoApi")
                .AsInt32()
                .Nullable()
                .WithColumn("Usuario")
                .AsString(100)
                .Nullable()
                .WithColumn("DataAlteracao")
                .AsDateTime()
                .Nullable()
                ;
        }

        public override void Down()
        {
            // Rolling back drops the table together with any stored keys and tokens.
            Delete.Table(_nomeDaTabela);
        }
    }
}
