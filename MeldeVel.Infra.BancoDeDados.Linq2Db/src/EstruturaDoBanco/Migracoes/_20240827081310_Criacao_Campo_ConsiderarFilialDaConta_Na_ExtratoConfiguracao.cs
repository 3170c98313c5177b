/*
 * Adds the nullable column ConsiderarFilialDaContaBancaria to the table whose name PrefixoDeTabela
 * builds from ExtratoConfiguracao, and drops it again on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20240827081310, "Criação do campo [ConsiderarFilialDaContaBancaria] na tabela [ExtratoConfiguracao]")]
    public class _20240827081310_Criacao_Campo_ConsiderarFilialDaConta_Na_ExtratoConfiguracao : Migration
    {
        /// <summary>
        /// Up and Down both read this field, so the column added and the column dropped always
        /// refer to the same table.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");
        public override void Up()
        {
            Alter.Table(_nomeDaTabela)
                .AddColumn("ConsiderarFilialDaContaBancaria").AsBool(false).Nullable();
        }

        public override void Down()
        {
            Delete.Column("ConsiderarFilialDaContaBancaria").FromTable(_nomeDaTabela);
        }
    }
}
