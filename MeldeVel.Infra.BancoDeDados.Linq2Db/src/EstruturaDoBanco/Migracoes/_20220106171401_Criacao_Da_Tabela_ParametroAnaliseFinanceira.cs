/*
 * Creates the ParametroAnaliseFinanceira table, with an identity integer primary key Codigo and a
 * DataCriacao date-time column, and drops it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220106171401L, "Criação da Tabela ParametroAnaliseFinanceira")]
    public class _20220106171401_Criacao_Da_Tabela_ParametroAnaliseFinanceira : Migration
    {
        /// <summary>
        /// The table name goes through the shared prefix helper, so Up, Down and the primary key
        /// name all use the prefixed form.
        /// </summary>
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ParametroAnaliseFinanceira");

        public override void Up()
        {
            Create.Table(_nomeDaTabela)
                    .WithColumn("Codigo")
                        .AsInt32()
                        .PrimaryKey($"PK_{_nomeDaTabela}_Id")
                        .Identity()
                    .WithColumn("DataCriacao")
                        .AsDateTime();
        }

        
        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
