/*
 * Reads, inserts and removes BoletoDeCobrancaHistorico rows in the add-on database, not the
 * logged-in company's database. It registers no mappings of its own. MapearEstrutura exposes the
 * empty DefinirExtrutura so other repositories can call it while building their mappings.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca
{
    public class TodosOsBoletoDeCobrancaHistorico : Repositorio<BoletoDeCobrancaHistorico>, ITodosOsBoletoDeCobrancaHistorico
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsBoletoDeCobrancaHistorico(IControleDeTransacao controleDeTransacao,
            IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        public void MapearEstrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            DefinirExtrutura(fluentMappingBuilder);
        }

        /// <summary>
        /// Returns every history row for the slip, with no ordering applied, and an empty list when
        /// there is none.
        /// </summary>
        public List<BoletoDeCobrancaHistorico> ObterTodosPor(int boletoId)
        {
            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var tabela = ObterTabela<BoletoDeCobrancaHistorico>(db);

                var query = tabela.Where(x => x.BoletoId == boletoId);

                return query.ToList();
            });
        }

        public void Incluir(List<BoletoDeCobrancaHistorico> historicos)
        {
            // The whole list is passed to the base bulk insert in one call.
            IncluirBook(_bancoDeDadosAddon.BancoDeDados, historicos.ToArray());
        }

        public void Remover(List<BoletoDeCobrancaHistorico> historicos)
        {
            // Resolves to the base overload that takes the database and an array, not to this
            // method, because the argument types differ.
            Remover(_bancoDeDadosAddon.BancoDeDados, historicos.ToArray());
        }
    }
}
