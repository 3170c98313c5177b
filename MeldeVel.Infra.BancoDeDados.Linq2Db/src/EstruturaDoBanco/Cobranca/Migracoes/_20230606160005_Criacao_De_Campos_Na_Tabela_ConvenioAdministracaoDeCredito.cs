/*
 * Adds three nullable 50-character string columns, OutrasInformacoes1 to OutrasInformacoes3, to
 * ConvenioAdministracaoDeCredito. Down is empty, so rollback leaves them in place.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160005, TransactionBehavior.Default, "Criação dos Campos Outras Informações na Tabela ConvenioAdministracaoDeCredito")]
    public class _20230606160005_Criacao_De_Campos_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConvenioAdministracaoDeCredito");

        public override void Up()
        {
            // Each column is added in its own Alter.Table call; because the columns are nullable,
            // existing rows need no value.
            Alter.Table(_nomeDaTabela)
                .AddColumn("OutrasInformacoes1").AsString(50).Nullable();

            Alter.Table(_nomeDaTabela)
                .AddColumn("OutrasInformacoes2").AsString(50).Nullable();

            Alter.Table(_nomeDaTabela)
                .AddColumn("OutrasInformacoes3").AsString(50).Nullable();
        }

        public override void Down() { }
    }
}
