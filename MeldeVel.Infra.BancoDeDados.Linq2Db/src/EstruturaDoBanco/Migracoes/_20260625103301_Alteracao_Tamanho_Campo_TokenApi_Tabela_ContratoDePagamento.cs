/*
 * Widens the TokenApi column of the payment-contract table to a nullable string of up to 8000
 * characters. There is no rollback.
 */
using FluentMigrator;
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20260625103301, "Alteração do Campo [TokenApi] da Tabela [IV_IB_ContratoDePagamento] de 4000 para o tamanho 8000")]
    public class _20260625103301_Alteracao_Tamanho_Campo_TokenApi_Tabela_ContratoDePagamento: Migration
    {
        /// <summary>
        /// Uses the same ContratoDePagamentoMs mapping name as the other contract-table migrations.
        /// </summary>
        private readonly string _nomeDaTabelaDeContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ContratoDePagamentoMs.NomeDaTabela);

        /// <summary>
        /// AlterColumn restates the whole column definition, so Nullable is repeated here to keep
        /// the column optional.
        /// </summary>
        public override void Up() => Alter
            .Table(_nomeDaTabelaDeContratoDePagamento)
            .AlterColumn("TokenApi")
            .AsString(8000)
            .Nullable();

        /// <summary>
        /// Empty, so the column stays at 8000 after a rollback.
        /// </summary>
        public override void Down() { }
    }
}
