/*
 * A FluentMigrator migration that gives the bank-mode table five columns: an identity primary key
 * ID, a three-character BankCode, TypeCollect, TypeCollectDesc and ModeId. Up first checks whether
 * the table exists. If it does, Up adds only the missing columns, using the same definitions as
 * the create branch. Otherwise Up creates the whole table in one statement. Down drops it. The
 * table name is computed once per instance and reused for every step and for the primary key
 * constraint name.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using ExtencoesParaObjetosDoBancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations {
    ///--------------------------------------------------------------------------------------------------
    /// <summary>
    /// Migration para criar a tabela de Modalidade de Banco (BankMode).
    /// </summary>
    [Migration(ID, "Criação da tabela IV_IB_BankMode")]
    public class _20260115144005_Criacao_da_Tabela_BankMode : Migration {
        /// <summary>
        /// Version passed to the Migration attribute; FluentMigrator applies migrations in
        /// ascending version order, so this runs before the one ending in 006.
        /// </summary>
        private const long ID = 20260115144005;
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BankMode");

        /// <summary>Up.</summary>
        public override void Up() {
            if (Schema.Table(_nomeDaTabela).Exists()) {
                // Criar campos novos.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
                // When the column is already present the helper yields null, and the ?. skips the
                // whole definition chain, leaving that column as it is.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankCode")?.AsString(3).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TypeCollect")?.AsString(20).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TypeCollectDesc")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ModeId")?.AsInt32().Nullable();
            }
            else {
                Create.Table(_nomeDaTabela)
                    .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                    .WithColumn("BankCode").AsString(3).Nullable()
                    .WithColumn("TypeCollect").AsString(20).Nullable()
                    .WithColumn("TypeCollectDesc").AsString(100).Nullable()
                    .WithColumn("ModeId").AsInt32().Nullable();
            }
        }
        /// <summary>Down.</summary>
        public override void Down() {
            if (Schema.Table(_nomeDaTabela).Exists()) {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
