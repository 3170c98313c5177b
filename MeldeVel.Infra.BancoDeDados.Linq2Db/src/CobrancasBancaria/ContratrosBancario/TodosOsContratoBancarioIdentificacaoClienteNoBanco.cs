/*
 * Reads and writes ContratoBancarioIdentificacaoClienteNoBanco rows, which tie a contract id to a
 * client code at the bank (ClienteNoBanco), a client code at the company (ClienteNaEmpresa) and
 * recurrence data. Each public method takes the current connection from
 * _bancoDeDadosAddon.BancoDeDados and passes it, with a predicate or the given entities, to a
 * helper inherited from Repositorio. Only AtualizarDadosRecorrencia builds its own update
 * statement.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario
{
    public class TodosOsContratoBancarioIdentificacaoClienteNoBanco : Repositorio<ContratoBancarioIdentificacaoClienteNoBanco>,ITodosOsContratoBancarioIdentificacaoClienteNoBanco
    {
        /// <summary>
        /// Source of the connection. BancoDeDados is read again on every call, so each operation
        /// uses whatever connection the addon exposes at that moment.
        /// </summary>
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioIdentificacaoClienteNoBanco(IControleDeTransacao controleDeTransacao,
            IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        /// <summary>
        /// Left empty, so no fluent mapping is added for this entity.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public ContratoBancarioIdentificacaoClienteNoBanco ObterPor(int id)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, filtra => filtra.Id == id);
        }

        public ContratoBancarioIdentificacaoClienteNoBanco ObterPor(int contratoId, string clientNoBanco)
        {
            // Both conditions must hold, so a bank client code without its contract selects
            // nothing.
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, filtra => filtra.ContratoId == contratoId && filtra.ClienteNoBanco == clientNoBanco);
        }

        public ContratoBancarioIdentificacaoClienteNoBanco ObterPorCodigoNaEmpresa(int contratoId, string clientNaEmpresa)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, filtra => filtra.ContratoId == contratoId && filtra.ClienteNaEmpresa == clientNaEmpresa);
        }

        public List<ContratoBancarioIdentificacaoClienteNoBanco> ObterTodosPor(int contratoId)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, filtra=>filtra.ContratoId == contratoId);
        }
        public List<ContratoBancarioIdentificacaoClienteNoBanco> ObterPorContratoRecorrencia(int contratoId, List<string> recorrenciasIds)
        {
            // Returns the contract's rows whose RecorrenciaId is one of the given ids. The list is
            // tested inside the query.
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, filtra => filtra.ContratoId == contratoId && recorrenciasIds.Contains(filtra.RecorrenciaId));
        }
        public List<ContratoBancarioIdentificacaoClienteNoBanco> ObterParaRecorrencia(List<int> contratosIds)
        {
            // Rows whose RecorrenciaStatus is 3 or 4 are left out.
            List<int> listaDeStatusInvalidos = new List<int>() { 4, 3 };

            // A row passes only if its contract is listed, its RecorrenciaId is not empty,
            // Excluido is false and its status is allowed. Example: with contratosIds {10}, a row
            // with ContratoId 10, RecorrenciaId "abc", Excluido false and status 1 is returned.
            // The same row with status 3, or with an empty RecorrenciaId, is not.
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, filtra =>
                contratosIds.Contains(filtra.ContratoId) &&
                !string.IsNullOrEmpty(filtra.RecorrenciaId) &&
                filtra.Excluido == false &&
                !listaDeStatusInvalidos.Contains(filtra.RecorrenciaStatus));
        }

        public void Incluir(ContratoBancarioIdentificacaoClienteNoBanco[] clientes)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, clientes);
        }

        public void Atualizar(ContratoBancarioIdentificacaoClienteNoBanco[] clientes)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, clientes);
        }

        public void AtualizarDadosRecorrencia(ContratoBancarioIdentificacaoClienteNoBanco cliente)
        {
            this.ExecutarComBancoETabela<ContratoBancarioIdentificacaoClienteNoBanco>(_bancoDeDadosAddon.BancoDeDados, (db, tabela) =>
            {
                // Writes only the RecorrenciaId column of the row with the same Id. Other changed
                // fields of cliente are not saved.
                tabela.Where(f => f.Id == cliente.Id).Set(p => p.RecorrenciaId, cliente.RecorrenciaId).Update();
                // The callback must return a value, but nothing is needed from it here.
                return null;
            });
        }
        public void Remover(ContratoBancarioIdentificacaoClienteNoBanco[] clientes)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, clientes);
        }
        public void Remover(int[] contratosIds)
        {
            // Deletes every row whose ContratoId is in the array, unlike the overload above, which
            // takes entities.
            Remover(_bancoDeDadosAddon.BancoDeDados, s => contratosIds.Contains(s.ContratoId));
        }
    }
}
