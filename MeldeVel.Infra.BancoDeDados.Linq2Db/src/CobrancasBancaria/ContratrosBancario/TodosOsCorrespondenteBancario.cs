/*
 * Reads correspondent bank rows from the add-on database, either all of them or those that apply
 * to one bank number. Rows under the generic number count for every bank.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario
{
    /// <summary>
    /// The correspondent banks (IV_IB_CorrespondingBank), in the add-on database. A row with bank
    /// number "0" is generic: it serves every bank.
    /// </summary>
    public class TodosOsCorrespondenteBancario : Repositorio<CorrespondenteBancario>, ITodosOsCorrespondenteBancario
    {
        /// <summary>
        /// Bank numbers are stored as text, so the match is on the string "0" exactly; a value such
        /// as "00" is not treated as generic.
        /// </summary>
        private const string BancoGenerico = "0";
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsCorrespondenteBancario(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<CorrespondenteBancario> ObterTodos()
        {
            return ObterTodos(_bancoDeDadosAddon.BancoDeDados);
        }

        /// <summary>
        /// For banco "12" the predicate returns the rows numbered "12" plus the generic "0" rows.
        /// Passing "0" itself returns only the generic rows.
        /// </summary>
        public List<CorrespondenteBancario> ObterPor(string banco)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.BancoNumero == banco || c.BancoNumero == BancoGenerico);
        }
    }
}
