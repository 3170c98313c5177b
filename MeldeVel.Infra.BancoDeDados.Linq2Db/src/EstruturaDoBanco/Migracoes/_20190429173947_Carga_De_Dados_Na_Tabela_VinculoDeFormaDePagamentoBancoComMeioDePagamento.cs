/*
 * Seeds the link table with rows that pair a payment means, a transfer type and a slip segment
 * with a bank payment form, and deletes those same rows on rollback. Vinculos expands each
 * declaration into one link per form, and the field initializer flattens every declaration into
 * one list when the migration object is built. Up and Down walk that list in the same order,
 * passing each link through Linha to get the row FluentMigrator inserts or matches. Because both
 * directions read the one list, adding or removing a declaration changes what is inserted and what
 * is deleted together.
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
    /// Links the payment means, transfer types and slip segments that the payment screens, the
    /// batches and the DDA link look up to the bank payment forms the code gives them: a slip to
    /// the own bank's and other banks' slips (30, 31), a collection slip by its segment, a
    /// transfer by its type, a Pix transfer to the own or other bank. It runs before 20190429173950,
    /// whose tax-type field takes its valid values from the slip links of the Tributo segment.
    /// </summary>
    [Migration(version: 20190429173947, TransactionBehavior.Default, description: "Carga de Dados na Tabela [VinculoDeFormaDePagamentoBancoComMeioDePagamento]")]
    public class _20190429173947_Carga_De_Dados_Na_Tabela_VinculoDeFormaDePagamentoBancoComMeioDePagamento : Migration
    {
        /// <summary>
        /// Up and Down both address the table by this name, so the inserts and the deletes reach
        /// the same table whatever PrefixoDeTabela adds to it.
        /// </summary>
        private readonly string _nomeDaTabela = "VinculoDeFormaDePagamentoBancoComMeioDePagamento".PrefixoDeTabela();

        /// <summary>
        /// Two declarations share this array: Boleto with segment Tributo, and BoletoDeArrecadacao
        /// with segment OrgaosGovernamentais. Each of its 13 forms therefore becomes two rows that
        /// differ in means and segment. It is static because the instance initializer of
        /// _listaDeVinculos reads it, and C# does not let an instance field initializer read
        /// another instance field.
        /// </summary>
        private static readonly TiposDeFormaDePagamentoBancoEnum[] _tributos =
        {
            TiposDeFormaDePagamentoBancoEnum.TributoDarfNormal, TiposDeFormaDePagamentoBancoEnum.TributoGps,
            TiposDeFormaDePagamentoBancoEnum.TributoDarfSimples, TiposDeFormaDePagamentoBancoEnum.TributoIptUPrefeituras,
            TiposDeFormaDePagamentoBancoEnum.TributoDarj, TiposDeFormaDePagamentoBancoEnum.TributoDareSpIcms,
            TiposDeFormaDePagamentoBancoEnum.TributoDareSpDr, TiposDeFormaDePagamentoBancoEnum.TributoDareSpItCmd,
            TiposDeFormaDePagamentoBancoEnum.TributoIpva, TiposDeFormaDePagamentoBancoEnum.TributoLicenciamento,
            TiposDeFormaDePagamentoBancoEnum.TributoDpvat, TiposDeFormaDePagamentoBancoEnum.TributoGnre,
            TiposDeFormaDePagamentoBancoEnum.TributoFgtsGfip
        };

        /// <summary>
        /// Row count, traced: 2 + 13 rows under Boleto, 7 single-form collection segments, 13 for
        /// OrgaosGovernamentais, and 2 + 1 + 2 + 1 + 1 transfer rows, giving 42 in all.
        /// PagamentoConcessionaria appears under three segments and OutrosTributosComCodigoDeBarras
        /// under two, but those rows stay distinct because their segments differ. ToList
        /// materialises the list once per object, so Down sees exactly Up's links.
        /// </summary>
        private readonly List<VinculoDeFormaDePagamentoBancoComMeioDePagamento> _listaDeVinculos = new[]
        {
            Vinculos(TiposDeMeioPagamento.Boleto, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.NaoDefinido,
                TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco, TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos),
            Vinculos(TiposDeMeioPagamento.Boleto, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.Tributo, _tributos),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.Prefeituras, TiposDeFormaDePagamentoBancoEnum.TributoIptUPrefeituras),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.Saneamento, TiposDeFormaDePagamentoBancoEnum.PagamentoConcessionaria),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.EnergiaEletricaEGas, TiposDeFormaDePagamentoBancoEnum.PagamentoConcessionaria),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.Telecomunicacoes, TiposDeFormaDePagamentoBancoEnum.PagamentoConcessionaria),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.OrgaosGovernamentais, _tributos),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.Convenios, TiposDeFormaDePagamentoBancoEnum.OutrosTributosComCodigoDeBarras),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.MultasDeTransito, TiposDeFormaDePagamentoBancoEnum.MultaDeTransito),
            Vinculos(TiposDeMeioPagamento.BoletoDeArrecadacao, TiposDeTransferenciaEnum.Nenhum, TipoSegmentoDeBoletoEnum.UsoExclusivoDoBanco, TiposDeFormaDePagamentoBancoEnum.OutrosTributosComCodigoDeBarras),
            Vinculos(TiposDeMeioPagamento.Transferencia, TiposDeTransferenciaEnum.CreditoEmConta, TipoSegmentoDeBoletoEnum.NaoDefinido,
                TiposDeFormaDePagamentoBancoEnum.CreditoEmContaCorrenteSalario, TiposDeFormaDePagamentoBancoEnum.CreditoEmContaPoupança),
            Vinculos(TiposDeMeioPagamento.Transferencia, TiposDeTransferenciaEnum.DOC, TipoSegmentoDeBoletoEnum.NaoDefinido, TiposDeFormaDePagamentoBancoEnum.DocTed),
            Vinculos(TiposDeMeioPagamento.Transferencia, TiposDeTransferenciaEnum.TED_CIP, TipoSegmentoDeBoletoEnum.NaoDefinido,
                TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade, TiposDeFormaDePagamentoBancoEnum.TedMesmaTitularidade),
            Vinculos(TiposDeMeioPagamento.PixTransferencia, TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco, TipoSegmentoDeBoletoEnum.NaoDefinido, TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco),
            Vinculos(TiposDeMeioPagamento.PixTransferencia, TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco, TipoSegmentoDeBoletoEnum.NaoDefinido, TiposDeFormaDePagamentoBancoEnum.PixTransferenciaOutroBanco)
        }.SelectMany(v => v).ToList();

        /// <summary>
        /// Repeats one means, transfer type and segment with every form in the params array. An
        /// empty array yields no links, and a single form, as for DOC, yields one. Example:
        /// Transferencia, TED_CIP and NaoDefinido with TedOutraTitularidade and
        /// TedMesmaTitularidade give two links that are equal in their first three fields. The
        /// Select is lazy, so no link exists until the initializer's ToList runs.
        /// </summary>
        private static IEnumerable<VinculoDeFormaDePagamentoBancoComMeioDePagamento> Vinculos(TiposDeMeioPagamento meioDePagamento,
            TiposDeTransferenciaEnum tipoDeTransferencia, TipoSegmentoDeBoletoEnum segmentoDoBoleto, params TiposDeFormaDePagamentoBancoEnum[] formasDePagamentoBanco) =>
            formasDePagamentoBanco.Select(forma => new VinculoDeFormaDePagamentoBancoComMeioDePagamento
            {
                MeioDePagamento = meioDePagamento,
                TipoDeTransferencia = tipoDeTransferencia,
                SegmentoDoBoleto = segmentoDoBoleto,
                FormaDePagamentoBanco = forma
            });

        /// <summary>
        /// Inserts each link as its own row without checking for rows already present. What stops
        /// it running twice on the same database is FluentMigrator's record of applied versions.
        /// </summary>
        public override void Up()
        {
            foreach (var vinculo in _listaDeVinculos)
                Insert.IntoTable(_nomeDaTabela).Row(Linha(vinculo));
        }

        /// <summary>
        /// FluentMigrator matches a row on every property of the anonymous object, so a row is
        /// removed only when its means, transfer type, segment and form all equal the link's.
        /// </summary>
        public override void Down()
        {
            foreach (var vinculo in _listaDeVinculos)
                Delete.FromTable(_nomeDaTabela).Row(Linha(vinculo));
        }

        /// <summary>
        /// FluentMigrator reads these property names as column names, both for the insert's values
        /// and for the delete's match, so they must stay equal to the table's columns. Each enum
        /// goes through the To&lt;int&gt;() extension before it is written.
        /// </summary>
        private static object Linha(VinculoDeFormaDePagamentoBancoComMeioDePagamento vinculo) => new
        {
            MeioDePagamento = vinculo.MeioDePagamento.To<int>(),
            TipoDeTransferencia = vinculo.TipoDeTransferencia.To<int>(),
            SegmentoDoBoleto = vinculo.SegmentoDoBoleto.To<int>(),
            FormaDePagamentoBanco = vinculo.FormaDePagamentoBanco.To<int>()
        };
    }
}
