/*
 * Adds the nullable boolean column ValidarValoresConciliacaoAutomatica to the
 * ContratosDeCartaoDeCredito table, and Down drops it again.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190701113210, "Criação de Campo [ValidarValoresConciliacaoAutomatica] na tabela ContratosDeCartaoDeCredito")]
    public class _20190701113210_Criacao_Campo_Na_Tabela_ContratosDeCartaoDeCredito : Migration
    {
        public override void Up()
        {
            // Nullable, so existing contract rows simply hold NULL after the change and no default
            // value is needed.
            Alter.Table(_nomeDaTabela)
                 .AddColumn("ValidarValoresConciliacaoAutomatica").AsBool(false).Nullable();
        }

        public override void Down()
        {
            Delete.Column("ValidarValoresConciliacaoAutomatica").FromTable(_nomeDaTabela);
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratosDeCartaoDeCredito");
    }
}
