/*
 * Maps InscricaoEstadualFilial to table BPL1, with the branch id, state and registration number
 * taken from BPLId, DstState and IENumber. It returns the state registrations of one branch from
 * the logged-in company's database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais
{
    public class TodosAsInscricaoEstadualFilial : Repositorio<InscricaoEstadualFilial>, ITodosAsInscricaoEstadualFilial
    {
        private readonly IEmpresaLogada _empresaLogada;
        private readonly string _nomeDaTabela = "BPL1";

        public TodosAsInscricaoEstadualFilial(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder.Entity<InscricaoEstadualFilial>().HasTableName(_nomeDaTabela)
                                .Property(c => c.FilialId).HasColumnName("BPLId")
                                .Property(c => c.Uf).HasColumnName("DstState")
                                .Property(c => c.NumeroInscricao).HasColumnName("IENumber");
        }

        /// <summary>
        /// Returns every BPL1 row whose BPLId equals filialId, through the base repository's
        /// predicate query.
        /// </summary>
        public List<InscricaoEstadualFilial> ObterPor(int filialId)
        {
            return ObterPor(_empresaLogada.CompanyDb, c => c.FilialId == filialId);
        }
    }
}
