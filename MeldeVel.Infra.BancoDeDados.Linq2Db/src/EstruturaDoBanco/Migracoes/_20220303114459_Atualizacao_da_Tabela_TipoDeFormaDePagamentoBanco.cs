using System.Collections.Generic;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    /// <summary>
    /// Corrects the titles of three existing payment types by their fixed ids.
    /// </summary>
    [Migration(20220303114459, "Atualização da descrição nome GARE - SP para DARE - SP na Tabela TipoDeFormaDePagamentoBanco")]
    public class _20220303114459_Atualizacao_da_Tabela_TipoDeFormaDePagamentoBanco : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoDeFormaDePagamentoBanco");

        public override void Up()
        {
            // Each pair is code to new description; a code with no row updates nothing and raises no error.
            foreach (var tipoFormaPgtoDuplicatas in ObterListaDeTipoDeFormaDePagamentoBanco())
            {
                Update.Table(_nomeDaTabela)
                    .Set(new { Descricao = tipoFormaPgtoDuplicatas.Value })
                        .Where(new { Codigo = tipoFormaPgtoDuplicatas.Key});
            }
        }

        /// <summary>
        /// Down is empty, so rolling back keeps the new descriptions.
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Codes 22, 23 and 24 must match rows already seeded in this table.
        /// </summary>
        private Dictionary<int, string> ObterListaDeTipoDeFormaDePagamentoBanco() => new Dictionary<int, string>
        {
            { 22, "Tributo - DARE-SP ICMS" },
            { 23, "Tributo - DARE-SP DR" },
            { 24, "Tributo - DARE-SP ITCMD" }
        };
    }
}
