/*
 * Seeds the "Tributo - GRU" payment form into TipoDeFormaDePagamentoBanco. Up inserts one row per
 * entry of the dictionary built by _formasDePagamentoParaAtualizar. Down deletes rows matching the
 * same Codigo and Descricao pairs, so the two stay in step through that one method.
 */
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{

    [Migration(version: 20250210112501, TransactionBehavior.Default, description: "Carga de Dados forma de pagamento [Tributo - GRU] na tabela [TipoDeFormaDePagamentoBanco]")]
    public class _20250210112501_Atualizacao_da_Tabela_TipoDeFormaDePagamentoBanco : Migration
    {
        public override void Up()
        {
            // Each entry becomes one row, with the dictionary key as Codigo and the value as
            // Descricao.
            foreach (var formaDePagamentoBanco in _formasDePagamentoParaAtualizar())
            {
                Insert.IntoTable(_nomeDaTabela).Row
                (
                    new
                    {
                        Codigo = formaDePagamentoBanco.Key,
                        Descricao = formaDePagamentoBanco.Value
                    }
                );
            }
        }

        public override void Down()
        {

            foreach (var formaDePagamentoBanco in _formasDePagamentoParaAtualizar())
            {
                // The delete matches on both columns. A row whose description has since changed is
                // not removed.
                Delete.FromTable(_nomeDaTabela).Row
                (
                    new
                    {
                        Codigo = formaDePagamentoBanco.Key,
                        Descricao = formaDePagamentoBanco.Value
                    }
                );
            }
        }

        /// <summary>
        /// A new dictionary is built on every call. The key is the integer value of
        /// TiposDeFormaDePagamentoBancoEnum.TributoGru, so the stored Codigo follows that enum.
        /// </summary>
        private Dictionary<int, string> _formasDePagamentoParaAtualizar()
        {
            return new()
            {
               {  (int)TiposDeFormaDePagamentoBancoEnum.TributoGru, "Tributo - GRU" }
            };
        }

        private readonly string _nomeDaTabela = "TipoDeFormaDePagamentoBanco".PrefixoDeTabela();
    }

}
