/*
 * Creates a lookup table of ways to handle multiple occurrences and seeds it with four fixed
 * options; Down drops the table and its seeded rows.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151102155842)]
    public class _20151102155842_Criacao_da_tabela_de_tipos_de_multiplas_ocorrencias : Migration
    {
        public static readonly string NomeDaTabelaMultiplasOcorrencias = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("MultiplasOcorrencias");

        /// <summary>
        /// Holds the occurrence-handling options, codes 0 to 3, each inserted as one row in Up.
        /// </summary>
        readonly Dictionary<int, string> _listaDeStatus = new Dictionary<int, string>
        {
            {0, "Não Selecionado"},
            {1, "Usar primeira ocorrência"},
            {2, "Usar última ocorrência"},
            {3, "Escolher no retorno"}
        };

        public override void Up()
        {
            Create.Table(NomeDaTabelaMultiplasOcorrencias)
                .WithColumn("Codigo").AsInt16().PrimaryKey("PK_" + NomeDaTabelaMultiplasOcorrencias + "_Codigo")
                .WithColumn("Descricao").AsString(300);

            // A duplicate key would throw in the dictionary initializer before any SQL runs, so
            // each code is inserted only once.
            foreach(var itemDaLista in _listaDeStatus)
                Insert.IntoTable(NomeDaTabelaMultiplasOcorrencias).Row(new { Codigo = itemDaLista.Key, Descricao = itemDaLista.Value});
           
        }

        public override void Down()
        {
            Delete.Table(NomeDaTabelaMultiplasOcorrencias);
        }
    }
}
