/*
 * Registers card consolidator "027" (Mooz) and its operators. Up inserts one ConsolidadorDeCartao
 * row per entry of _listaDeConsolidadores, then one OperadorasDeCartao row per operator in
 * _listaDeConsolidadoresComOperadoras. Down walks the same two dictionaries in the same order and
 * deletes rows matching the same values. Up and Down stay symmetric only while both read unchanged
 * dictionaries.
 */
using FluentMigrator;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250208090901, TransactionBehavior.Default, description: "Cadastro do Novo Consolidador [027 - Mooz] de Cartao")]
    public class _20250208090901_Cadastrar_Consolidador_e_Operadoras_da_Mooz : Migration
    {
        public override void Up()
        {
            // Every consolidator in this dictionary gets the same fixed type, layout,
            // communication and authentication values. Only the code and name vary.
            foreach (var consolidador in _listaDeConsolidadores)
            {
                Insert.IntoTable(_nomeDaTabelaConsolidadorDeCartao).Row
                (
                    new
                    {
                        Codigo = consolidador.Key,
                        Nome = consolidador.Value,
                        TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
                        TemLayoutProprio = _temLayoutProprio,
                        TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
                        TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma
                    }
                );
            }

            // Consolidators run first, so their rows exist before the operator rows that carry
            // their code in CodigoDoConsolidador.
            foreach (var consolidador in _listaDeConsolidadoresComOperadoras)
            {
                // Gives one row per operator. With the data below this is a single row:
                // consolidator "027", operator "027", name "Mooz".
                foreach (var operadora in consolidador.Value)
                {
                    Insert.IntoTable(_nomeDaTabelaOperadoraDeCartao).Row
                    (
                        new
                        {
                            CodigoDoConsolidador = consolidador.Key,
                            CodigoDaOperadora = operadora.Key,
                            NomeDaOperadora = operadora.Value
                        }
                    );
                }
            }
        }

        public override void Down()
        {
            foreach (var consolidador in _listaDeConsolidadores)
            {
                // FluentMigrator matches the rows to delete on every column given here. A row
                // whose stored values differ from these constants in any column is not removed.
                Delete.FromTable(_nomeDaTabelaConsolidadorDeCartao).Row
                (
                    new
                    {
                        Codigo = consolidador.Key,
                        Nome = consolidador.Value,
                        TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
                        TemLayoutProprio = _temLayoutProprio,
                        TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
                        TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma
                    }
                );
            }

            foreach (var consolidador in _listaDeConsolidadoresComOperadoras)
            {
                foreach (var operadora in consolidador.Value)
                {
                    // Matched on all three columns, the same way as the consolidator delete.
                    Delete.FromTable(_nomeDaTabelaOperadoraDeCartao).Row
                    (
                        new
                        {
                            CodigoDoConsolidador = consolidador.Key,
                            CodigoDaOperadora = operadora.Key,
                            NomeDaOperadora = operadora.Value
                        }
                    );
                }
            }
        }

        private readonly string _nomeDaTabelaOperadoraDeCartao = "OperadorasDeCartao".PrefixoDeTabela();
        private readonly string _nomeDaTabelaConsolidadorDeCartao = "ConsolidadorDeCartao".PrefixoDeTabela();
        /// <summary>
        /// The enum members are stored as their integer values, so these columns hold numbers and
        /// not names.
        /// </summary>
        private readonly Int32 _tipoDeComunicacaArquivoTexto = (Int32)TipoDeComunicacaoGenerico.ArquivoTexto;
        private readonly Int32 _tipoDeAutenticacaoNenhuma = (Int32)TipoDeAutenticacaoGenerico.Nenhuma;
        /// <summary>
        /// Convert.ToInt32(true) is 1, so TemLayoutProprio is written as 1.
        /// </summary>
        private readonly Int32 _temLayoutProprio = Convert.ToInt32(true);
        private readonly Int32 _tipoDeConsolidadorAdquirente = (Int32)TipoDeConsolidadorEnum.Adquirente;

        /// <summary>
        /// Maps consolidator code to display name. Both key and value are strings, so the code
        /// keeps its leading zeros, as in "027".
        /// </summary>
        private readonly Dictionary<string, string> _listaDeConsolidadores = new()
        {
          { "027", "Mooz" }
        };

        /// <summary>
        /// Maps consolidator code to a dictionary of operator code and operator name. To add
        /// operators for a consolidator, add an entry here whose key is the consolidator's code.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _listaDeConsolidadoresComOperadoras = new()
        {
            {
                "027",
                new()
                {
                    { "027", "Mooz" }
                }
            },
        };
    }
}
