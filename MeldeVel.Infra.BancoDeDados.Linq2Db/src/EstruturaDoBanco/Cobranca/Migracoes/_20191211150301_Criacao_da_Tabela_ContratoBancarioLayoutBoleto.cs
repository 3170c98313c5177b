/*
 * FluentMigrator migration that creates the billing-prefixed ContratoBancarioLayoutBoleto table
 * and drops it again on rollback. Up builds the table with an identity primary key Codigo, a
 * nullable ContratoCodigo, two nullable 100-character text columns and a nullable binary Formato
 * whose length comes from tamanho. Down deletes the whole table.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    using BancoDeDados;
    using FluentMigrator;
    using FluentMigrator.Builders.Create.Table;
    using FluentMigrator.Builders.Delete;

    /// <summary>
    /// FluentMigrator runs migrations in ascending order of this version number and records each
    /// one it applies.
    /// </summary>
    [Migration(20191211150301, "Criação da Tabela ContratoBancarioLayoutBoleto")]
    public class _20191211150301_Criacao_da_Tabela_ContratoBancarioLayoutBoleto : Migration
    {
        /// <summary>
        /// Up and Down both use this field, so they act on the same prefixed table.
        /// </summary>
        readonly string _nomeDaTabela = "ContratoBancarioLayoutBoleto".PrefixoDaCobranca();

        public override void Up()
        {
            // Sets the binary length of Formato: 5,000 when the HANA condition holds, otherwise
            // int.MaxValue.
            var tamanho = (object)IfDatabase(ConstantesDoBancoDados.HanaForMigration) != null ? 5_000 : int.MaxValue;

            Create
                .Table(_nomeDaTabela)
                    .WithColumn("Codigo").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Codigo").Identity()
                    .WithColumn("ContratoCodigo").AsInt32().Nullable()
                    .WithColumn("NomeFormato").AsString(100).Nullable()
                    .WithColumn("Descricao").AsString(100).Nullable()
                    .WithColumn("Formato").AsBinary(tamanho).Nullable();
        }

        public override void Down()
        {
            // Dropping the table also discards every layout row stored in it.
            Delete.Table(_nomeDaTabela);
        }
    }
}
