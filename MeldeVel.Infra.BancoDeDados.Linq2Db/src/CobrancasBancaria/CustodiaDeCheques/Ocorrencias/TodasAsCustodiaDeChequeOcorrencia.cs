/*
 * Stores and reads CustodiaDeChequeOcorrencia rows through the inherited Repositorio helpers,
 * using the connection from _bancoDeDadosAddon.BancoDeDados. The list arguments are turned into
 * arrays before they are handed to the helpers. Reads select every occurrence of one custody by
 * CustodiaDeChequeId.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Ocorrencias
{
    public class TodasAsCustodiaDeChequeOcorrencia : Repositorio<CustodiaDeChequeOcorrencia>
        ,ITodasAsCustodiaDeChequeOcorrencia
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodasAsCustodiaDeChequeOcorrencia(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        /// <summary>
        /// No extra fluent mapping is registered for this entity.
        /// </summary>
        protected override void DefinirExtrutura(LinqToDB.Mapping.FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public void Atualizar(List<CustodiaDeChequeOcorrencia> custodiaDeChequeOcorrencia)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, custodiaDeChequeOcorrencia.ToArray());
        }
        public void Incluir(List<CustodiaDeChequeOcorrencia> custodiaDeChequeOcorrencia)
        {
            // Inserts through IncluirBook rather than Incluir, passing the whole list in one call.
            IncluirBook(_bancoDeDadosAddon.BancoDeDados, custodiaDeChequeOcorrencia.ToArray());
        }
        public List<CustodiaDeChequeOcorrencia> ObterPor(int custodiaDeChequeId)
        {
            // Returns all occurrences of the given custody, not just one.
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, c=> c.CustodiaDeChequeId == custodiaDeChequeId);
        }
    }
}
