/*
 * Creates the lookup table of generic remittance movement codes and seeds it with three rows,
 * codes 0 to 2. Down drops the table, which removes the seeded rows with it.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using System.Collections.Generic;

    using BancoDeDados;

    using FluentMigrator;

    [Migration(20161026120630, "Criação da Tabela [CodigoDeMovimentoRemessaGenerico]")]
    public class _20161026120630_Criacao_Tabela_CodigoMovimentoRemessaGenerico : Migration
    {
        /// <summary>
        /// The same prefixed name is used by the create, the inserts and the drop.
        /// </summary>
        readonly string _nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CodigoMovimentoRemessaGenerico");

        /// <summary>
        /// Each key becomes Codigo and each value becomes Descricao, so an entry added here becomes
        /// one more seeded row when Up runs.
        /// </summary>
        private readonly Dictionary<int, string> _listaDeCodigoDeMovimentoDeRemessa = new Dictionary<int, string>
                                                                                      {
                                                                                          {
                                                                                              0, "Autoriza Agendamento"
                                                                                          },
                                                                                          {
                                                                                              1, "Desautoriza Agendamento"
                                                                                          },
                                                                                          {
                                                                                              2, "Efetuar Alegação"
                                                                                          }
                                                                                      };

        #region Overrides of Migration

        public override void Up()
        {           
            // Codigo is a primary key without identity, so the dictionary's keys are stored
            // exactly as written. Code 0 is the default that 20161026120701 gives
            // CodigoMovimentoRemessa on payment contracts.
            Create.Table(_nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico)                
                .WithColumn("Codigo").AsInt32().PrimaryKey()                 
                .WithColumn("Descricao").AsString(100);

            // The inserts need the table to exist, which is why they follow Create.Table within
            // Up.
            foreach (var movimentoRemessa in _listaDeCodigoDeMovimentoDeRemessa)
            {
                Insert.IntoTable(_nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico).Row(new { Codigo = movimentoRemessa.Key, Descricao = movimentoRemessa.Value });
            }
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico);
        }

        #endregion
    }
}
