/*
 * A FluentMigrator migration for a table with an identity primary key ID, a three-character
 * BankCode and two 100-character text columns, BankField and OccrField. Up either creates the
 * table in one statement or, if it already exists, adds each missing column with the same
 * definition. Both paths end with the same set of columns. Down removes the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using ExtencoesParaObjetosDoBancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations {
    ///--------------------------------------------------------------------------------------------------
    /// <summary>
    /// Migration para criar a tabela de Mapeamento de Campos Bancários (BankFieldOccr).
    /// </summary>
    [Migration(ID, "Criação da tabela IV_IB_BankFieldOccr")]
    public class _20260115144006_Criacao_da_Tabela_BankFieldOccr : Migration {
        private const long ID = 20260115144006;
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BankFieldOccr");

        /// <summary>Up.</summary>
        public override void Up() {
            // Keep both branches in step: a column added to only one of them gives databases
            // different shapes depending on whether the table existed before Up ran.
            if (Schema.Table(_nomeDaTabela).Exists()) {
                // Criar campos novos.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankCode")?.AsString(3).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankField")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OccrField")?.AsString(100).Nullable();
            }
            else {
                Create.Table(_nomeDaTabela)
                    .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                    .WithColumn("BankCode").AsString(3).Nullable()
                    .WithColumn("BankField").AsString(100).Nullable()
                    .WithColumn("OccrField").AsString(100).Nullable();
            }
        }
        /// <summary>Down.</summary>
        public override void Down() {
            if (Schema.Table(_nomeDaTabela).Exists()) {
                // Drops the table with all its rows, whichever branch Up took; the existence check
                // makes a repeated rollback do nothing.
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
