/*
 * Keeps the licence files linked to bank contracts in the add-on database and also builds licences
 * straight from stored charge files. Two sources feed it: the Repositorio base for the table, and
 * ITodosOsDeArquivosCobranca for reading a file by name. Table reads go by file id or by contract,
 * writes take lists, and deletion is by entity list or by contract.
 */
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario
{
    /// <summary>
    /// The licence files of the contracts (IV_IB_ContractBankLicense), in the add-on database. A
    /// licence read by file name wraps the file as it is read, with no table row.
    /// </summary>
    public class TodosOsContratoBancarioLicenca : Repositorio<ContratoBancarioLicenca>, ITodosOsContratoBancarioLicenca
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        /// <summary>
        /// Used only by ObterLicenca(string), the one method that reads a file rather than table
        /// rows.
        /// </summary>
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;

        public TodosOsContratoBancarioLicenca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Builds an unsaved entity from the file returned by LerArquivo. NomeDoArquivo is taken
        /// from arquivo.Nome, not from the argument. If LerArquivo returns null, reading Nome
        /// throws NullReferenceException.
        /// </summary>
        public ContratoBancarioLicenca ObterLicenca(string arquivoNome)
        {
            var arquivo = _todosOsDeArquivosCobranca.LerArquivo(arquivoNome);
            return new ContratoBancarioLicenca { NomeDoArquivo = arquivo.Nome, ArquivoCobranca = arquivo };
        }

        public ContratoBancarioLicenca ObterLicenca(int arquivoId)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.ArquivoId == arquivoId);
        }

        /// <summary>
        /// The parameter is matched against the ContratoId column.
        /// </summary>
        public List<ContratoBancarioLicenca> ObterPor(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.ContratoId == contratoCodigo);
        }

        /// <summary>
        /// Contains over the list becomes a membership test in the query, so the licences of
        /// several contracts come back in one call.
        /// </summary>
        public List<ContratoBancarioLicenca> ObterPor(List<int> contratosCodigos)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, l => contratosCodigos.Contains(l.ContratoId));
        }

        public void Incluir(List<ContratoBancarioLicenca> contratoBancarioLicencas)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLicencas.ToArray());
        }

        public void Atualizar(List<ContratoBancarioLicenca> contratoBancarioLicencas)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLicencas.ToArray());
        }

        public void Remover(List<ContratoBancarioLicenca> contratoBancarioLicencas)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLicencas.ToArray());
        }

        /// <summary>
        /// Deletes every licence row of the contract with one predicate delete.
        /// </summary>
        public void Remover(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, l => l.ContratoId == contratoId);
        }
    }
}
