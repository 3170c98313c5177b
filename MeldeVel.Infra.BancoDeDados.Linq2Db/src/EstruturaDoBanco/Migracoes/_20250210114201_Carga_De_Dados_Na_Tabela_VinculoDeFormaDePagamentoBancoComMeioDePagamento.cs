/*
 * Seeds one row into the link table that ties a payment method, transfer type, boleto segment and
 * bank payment type together, and removes it again on rollback. The static factory builds the row
 * as a domain object and the list field holds it, so Up and Down walk the same list. Each enum is
 * turned into its column value with To before it is written or matched.
 */
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    /// <summary>
    /// Links the boleto payment method with the GRU tax bank payment type seeded by the previous
    /// migration, which must already exist.
    /// </summary>
    [Migration(version: 20250210114201, TransactionBehavior.Default, description: "Carga de Dados na Tabela [VinculoDeFormaDePagamentoBancoComMeioDePagamento]")]
    public class _20250210114201_Carga_De_Dados_Na_Tabela_VinculoDeFormaDePagamentoBancoComMeioDePagamento : Migration
    {
        /// <summary>
        /// The name goes through PrefixoDeTabela, as in the other migrations, so Up and Down both
        /// address the prefixed table.
        /// </summary>
        private readonly string _nomeDaTabela = "VinculoDeFormaDePagamentoBancoComMeioDePagamento".PrefixoDeTabela();

        /// <summary>
        /// The field initializer can call only a static method, which is why the factory below is
        /// static.
        /// </summary>
        private readonly List<VinculoDeFormaDePagamentoBancoComMeioDePagamento> _listaDeVinculoDeFormaDePagamentoComMeioDePAgamento = new()
        {
            ObterBoletoOrgaosGovernamentalPrefeituraIptu()
        };

        /// <summary>
        /// To add another link, add a factory like this one and list its result in the initializer
        /// above; Up and Down pick it up with no other change.
        /// </summary>
        private static VinculoDeFormaDePagamentoBancoComMeioDePagamento ObterBoletoOrgaosGovernamentalPrefeituraIptu()
        {
            // One link row: boleto method, boleto transfer, convenios segment and GRU tax type.
            return new VinculoDeFormaDePagamentoBancoComMeioDePagamento
            {
                MeioDePagamento = TiposDeMeioPagamento.Boleto,
                TipoDeTransferencia = TiposDeTransferenciaEnum.Boleto,
                SegmentoDoBoleto = TipoSegmentoDeBoletoEnum.Convenios,
                FormaDePagamentoBanco = TiposDeFormaDePagamentoBancoEnum.TributoGru

            };
        }

        public override void Up()
        {
            // Each list entry becomes exactly one inserted row.
            foreach (var vinculoDeFormaDePagamentoComMeioDePAgamento in _listaDeVinculoDeFormaDePagamentoComMeioDePAgamento)
            {
                // TipoDeTransferencia is written as a short and the other three values as int;
                // Down repeats the same conversions, so its match values equal the inserted ones.
                Insert.IntoTable(_nomeDaTabela).Row
                (
                    new
                    {
                        MeioDePagamento = vinculoDeFormaDePagamentoComMeioDePAgamento.MeioDePagamento.To<int>(),
                        TipoDeTransferencia = vinculoDeFormaDePagamentoComMeioDePAgamento.TipoDeTransferencia.To<short>(),
                        SegmentoDoBoleto = vinculoDeFormaDePagamentoComMeioDePAgamento.SegmentoDoBoleto.To<int>(),
                        FormaDePagamentoBanco = vinculoDeFormaDePagamentoComMeioDePAgamento.FormaDePagamentoBanco.To<int>()
                    }
                );
            }
        }

        public override void Down()
        {
            // Rolling back walks the same list, so each row that Up inserted gets a matching
            // delete.
            foreach (var vinculoDeFormaDePagamentoComMeioDePAgamento in _listaDeVinculoDeFormaDePagamentoComMeioDePAgamento)
            {
                // The delete matches on all four columns, so only a row that is equal in every
                // value is removed.
                Delete.FromTable(_nomeDaTabela).Row
                (
                    new
                    {
                        MeioDePagamento = vinculoDeFormaDePagamentoComMeioDePAgamento.MeioDePagamento.To<int>(),
                        TipoDeTransferencia = vinculoDeFormaDePagamentoComMeioDePAgamento.TipoDeTransferencia.To<short>(),
                        SegmentoDoBoleto = vinculoDeFormaDePagamentoComMeioDePAgamento.SegmentoDoBoleto.To<int>(),
                        FormaDePagamentoBanco = vinculoDeFormaDePagamentoComMeioDePAgamento.FormaDePagamentoBanco.To<int>()
                    }
                );
            }
        }
    }
}
