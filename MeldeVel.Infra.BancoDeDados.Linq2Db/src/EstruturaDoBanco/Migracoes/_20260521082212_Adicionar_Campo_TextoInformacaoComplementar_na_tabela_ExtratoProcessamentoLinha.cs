/*
 * Adds a nullable text column, TextoInformacaoComplementar, of up to 120 characters to the
 * ExtratoProcessamentoLinha table. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20260521082212, "Criar campo TextoInformacaoComplementar na tabela ExtratoProcessamentoLinha")]
    public class _20260521082212_Adicionar_Campo_TextoInformacaoComplementar_na_tabela_ExtratoProcessamentoLinha : Migration
    {
        /// <summary>
        /// The name is resolved from the line-level mapping, ExtratoProcessamentoLinhaMs, not from
        /// the header table ExtratoProcessamentoMs.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ExtratoProcessamentoLinhaMs.NomeDaTabela);
        /// <summary>
        /// Values longer than 120 characters will not fit. A longer text needs a new AlterColumn
        /// migration, not an edit to this one.
        /// </summary>
        public override void Up() => Create
            .Column("TextoInformacaoComplementar")
            .OnTable(_nomeDaTabela)
            .AsString(120)
            .Nullable();

        /// <summary>
        /// Rolling back removes the column together with its contents.
        /// </summary>
        public override void Down() => Delete
            .Column("TextoInformacaoComplementar")
            .FromTable(_nomeDaTabela);
    }
}
