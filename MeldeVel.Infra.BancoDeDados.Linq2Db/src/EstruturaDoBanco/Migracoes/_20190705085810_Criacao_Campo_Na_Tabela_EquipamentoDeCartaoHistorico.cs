/*
 * Adds a nullable ANSI text column Observacao of up to 5000 characters to the
 * EquipamentoDeCartaoHistorico table; Down removes it.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190705085810, "Criação de Campo [Observação] na tabela EquipamentoDeCartaoHistorico")]
    public class _20190705085810_Criacao_Campo_Na_Tabela_EquipamentoDeCartaoHistorico : Migration
    {
        public override void Up()
        {
            // AsAnsiString asks for a non-Unicode string type; on SQL Server that is VARCHAR,
            // where a length of 5000 is within the 8000 limit.
            Alter.Table(_nomeDaTabela)
                 .AddColumn("Observacao").AsAnsiString(5000).Nullable();
        }

        public override void Down()
        {
            Delete.Column("Observacao").FromTable(_nomeDaTabela);
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("EquipamentoDeCartaoHistorico");
    }
}
