/*
 * Creates the table of payment forms per payment contract, and Down drops it together with its
 * rows.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using BancoDeDados;

    using FluentMigrator;

    [Migration(20160926102130, "Criação da tabela [FormasDePagamentoDoContratoDePagamento]")]
    public class _20160926102130_Criacao_Tabela_FormasDePagamentoDoContratoDePagamento : Migration
    {
        private static readonly string NomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FormasDePagamentoDoContratoDePagamento");        
        private static readonly string NomeDaTabelaDeContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");        

        #region Overrides of Migration
        public override void Up()
        {
            Create.Table(NomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey().Identity()
                .WithColumn("CodigoDoContrato").AsInt32()
                .WithColumn("FormaDePagamento").AsString(100)
                .WithColumn("MeioDePagamento").AsInt32();

            // Allows one row per pair of contract and MeioDePagamento. If contract 5 already holds
            // meio 2, a second row for contract 5 and meio 2 fails, while contract 5 with meio 3
            // is accepted. FormaDePagamento is not part of the key.
            Create.UniqueConstraint("UK_FormaDePagamentoDoContrato").OnTable(NomeDaTabela)
                .Columns("CodigoDoContrato", "MeioDePagamento");
        }

        public override void Down()
        {
            Delete.Table(NomeDaTabela);
        }

        #endregion
    }
}
