/*
 * Creates the ConvenioAdministracaoDeCreditoFilial table, named through PrefixoDeTabela, with an
 * identity key and three required columns that pair a ConvenioCodigo with a FilialCodigo and an
 * EmpresaNome. On rollback the table is dropped together with its rows.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160006, TransactionBehavior.Default, "Criação da Tabela ConvenioAdministracaoDeCreditoFilial")]
    public class _20230606160006_Criacao_Da_Tabela_ConvenioAdministracaoDeCreditoFilial : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConvenioAdministracaoDeCreditoFilial");

        public override void Up()
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
                .WithColumn("ConvenioCodigo").AsInt32().NotNullable()
                .WithColumn("FilialCodigo").AsInt32().NotNullable()
                .WithColumn("EmpresaNome").AsString(100).NotNullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
