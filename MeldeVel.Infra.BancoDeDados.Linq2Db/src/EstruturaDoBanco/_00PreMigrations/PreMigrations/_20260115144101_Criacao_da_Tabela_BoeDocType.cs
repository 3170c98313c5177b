/*
 * A FluentMigrator migration for a document-type lookup table with an integer ID and a Description
 * of up to 100 characters. Unlike the other two table migrations, ID here has no Identity, so
 * every row must supply its own key. Up seeds five fixed rows only when it creates the table. When
 * the table already exists, Up just adds missing columns and inserts nothing.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using ExtencoesParaObjetosDoBancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations {
    ///--------------------------------------------------------------------------------------------------
    /// <summary>
    /// Migration para criar a tabela dos Tipos de Documentos Cnabe (BoeDocType).
    /// </summary>
    [Migration(ID, "Criação da tabela IV_IB_BoeDocType")]
    public class _20260115144101_Criacao_da_Tabela_BoeDocType : Migration {
        private const long ID = 20260115144101;
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoeDocType");

        /// <summary>Up.</summary>
        public override void Up() {
            if (Schema.Table(_nomeDaTabela).Exists()) {
                // Criar campos novos.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
            }
            else {
                Create.Table(_nomeDaTabela)
                    .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable()
                    .WithColumn("Description").AsString(100).Nullable();

                Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não Definido" });
                Insert.IntoTable(_nomeDaTabela).Row(new { ID = 13, Description = "Nota Fiscal de Saída" });
                Insert.IntoTable(_nomeDaTabela).Row(new { ID = 203, Description = "Adiantamento de Cliente" });
                Insert.IntoTable(_nomeDaTabela).Row(new { ID = 182, Description = "Boleto" });
                Insert.IntoTable(_nomeDaTabela).Row(new { ID = 30, Description = "Lançamento Contábil Manual" });
            }
        }
        /// <summary>Down.</summary>
        public override void Down() {
            // Dropping the table also removes the seeded rows.
            if (Schema.Table(_nomeDaTabela).Exists()) {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
