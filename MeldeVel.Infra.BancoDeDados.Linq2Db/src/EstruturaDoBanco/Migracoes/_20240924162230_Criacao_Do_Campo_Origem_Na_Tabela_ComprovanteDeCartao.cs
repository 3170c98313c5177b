/*
 * Adds an optional integer Origem column to the table built from ComprovanteDeCartao and removes
 * it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20240924162230, "Criacao do campo [Origem] na Tabela [IV_IB_ComprovanteDeCartao]")]
    public class _20240924162230_Criacao_Do_Campo_Origem_Na_Tabela_ComprovanteDeCartao : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ComprovanteDeCartao");
        public override void Up()
        {
            // With no default given, rows already in the table get NULL in Origem.
            Create.Column("Origem").OnTable(_nomeDaTabela).AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Column("Origem").FromTable(_nomeDaTabela);
        }
    }
}
