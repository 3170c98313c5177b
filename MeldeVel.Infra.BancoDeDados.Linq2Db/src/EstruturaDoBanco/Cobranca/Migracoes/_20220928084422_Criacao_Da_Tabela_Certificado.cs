/*
 * Creates the Certificado-derived table with description, serial, expiry, password, branch, file
 * reference and audit columns; Down drops the whole table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20220928084422, "Criação da Tabela Certificado")]
    public class _20220928084422_Criacao_Da_Tabela_Certificado : Migration
    {
        private readonly string _nomeDaTabela = "Certificado".PrefixoDaCobranca();

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }

        public override void Up()
        {
            // Codigo is a plain Int32 primary key with constraint name "PK_" plus the table name
            // and no Identity, so each insert must supply Codigo, as the following data-copy
            // migration does; every other column allows NULL.
            Create.Table(_nomeDaTabela).WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela)
                .WithColumn("Descricao").AsString(4000).Nullable()
                .WithColumn("SerieCertificado").AsString(4000).Nullable()
                .WithColumn("DataDeExpiracao").AsDateTime().Nullable()
                .WithColumn("SenhaCertificado").AsString(400).Nullable()
                .WithColumn("FilialCodigo").AsInt32().Nullable()
                .WithColumn("ArquivoId").AsInt32().Nullable()
                .WithColumn("NomeDoArquivo").AsString(400).Nullable()                
                .WithColumn("DataCriacao").AsDateTime().Nullable()
                .WithColumn("UsuarioCriacao").AsString(80).Nullable()
                .WithColumn("DataAlteracao").AsDateTime().Nullable()
                .WithColumn("UsuarioAlteracao").AsString(80).Nullable();

        }
    }
}
