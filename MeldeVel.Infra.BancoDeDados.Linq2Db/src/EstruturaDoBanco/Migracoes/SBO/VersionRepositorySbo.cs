/*
 * Reads and appends rows of the version table in the database of the connected SAP company. Every
 * call opens its own connection for that company's database and disposes it when the method
 * returns. Both calls name the table explicitly, using the name read once from a new VersionTable.
 */
using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// The rows of the version table of the company database (the one VersionTable names).
    /// </summary>
    public class VersionRepositorySbo : IVersionRepositorySbo
    {
        private readonly IDataConnectionFactory _dataConnectionFactory;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly string _nomeDaTabela = new VersionTable().TableName;

        public VersionRepositorySbo(IDataConnectionFactory dataConnectionFactory, IEmpresaDoSapConectada empresaDoSapConectada)
        {
            _dataConnectionFactory = dataConnectionFactory;
            _empresaDoSapConectada = empresaDoSapConectada;
        }

        public List<VersionRow> GetAll()
        {
            using var db = _dataConnectionFactory.Crie(_empresaDoSapConectada.CompanyDb);
            // ToList runs the query while the connection is still open; a deferred query returned
            // from here would be enumerated only after the using had disposed the connection.
            return db.GetTable<VersionRow>().TableName(_nomeDaTabela).ToList();
        }

        public void Add(VersionRow versionRow)
        {
            using var db = _dataConnectionFactory.Crie(_empresaDoSapConectada.CompanyDb);
            db.Insert(versionRow, _nomeDaTabela);
        }
    }
}
