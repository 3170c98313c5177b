/*
 * Creates or completes the Entidade table as a FluentMigrator migration. Up builds the whole table
 * in one chain when it is absent, or otherwise adds each column through CriarCampoSeNaoExiste.
 * Down drops the table if present. Both branches of Up declare the same seven columns, so a change
 * to one must be mirrored in the other.
 */
using FluentMigrator;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{

    /// <summary>
    /// Model: Criação da Tabela Entidade do Cliente
    /// </summary>
    [Migration(20260115153500, "Criação da tabela Entidade")]
    public class _20260115153500_Criacao_da_Tabela_Entidade : Migration
    {
        /// <summary>
        /// Shared by Up and Down so both act on the same table; the primary key name is derived
        /// from it, giving PK_Entidade_ID.
        /// </summary>
        private readonly string _nomeDaTabela = "Entidade";
        public override void Up()
        {
            // Each ?. skips the type and nullability settings whenever CriarCampoSeNaoExiste
            // returns null.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                //ID INT PRIMARY_KEY
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable();
                
                //RazaoSocial VARCHAR(60)
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RazaoSocial")?.AsString(60).Nullable();

                //NomeFantasia VARCHAR(60)
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NomeFantasia")?.AsString(60).Nullable();

                //CNPJ VARCHAR(18)
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CNPJ")?.AsString(18).Nullable();

                //IE VARCHAR(14)
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "IE")?.AsString(14).Nullable();

                //IM VARCHAR(50)
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "IM")?.AsString(50).Nullable();

                //CompanyDb VARCHAR(50)
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CompanyDb")?.AsString(50).Nullable();
            }
            else
            {
                Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable()
                .WithColumn("RazaoSocial").AsString(60).Nullable()
                .WithColumn("NomeFantasia").AsString(60).Nullable()
                .WithColumn("CNPJ").AsString(18).Nullable()
                .WithColumn("IE").AsString(14).Nullable()
                .WithColumn("IM").AsString(50).Nullable()
                .WithColumn("CompanyDb").AsString(50).Nullable();
            }
        }

        public override void Down()
        {
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // Drops the table with all its data; the Exists check lets Down run without error
                // when the table is absent.
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
