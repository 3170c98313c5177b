using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Nampula.DI;
using Nampula.Framework;

namespace TortaRia.Infra.Cobranca.Antigo
{
    /// <summary>
    /// Essa classe trabalha com o banco de dados
    /// </summary>
    public class DbMeldeVel : DataBaseAdapter
    {
        /// <summary>
        /// Pega o banco de dados de integração
        /// </summary>
        public DbMeldeVel()
        {
            // Isolation-level checking is turned off for every adapter built here, so callers get
            // whatever level the ambient transaction already has.
            NotCheckIsoationLevel = true;
            // In a hosted environment the add-on tables live in the company database itself;
            // otherwise they live in a separate database named "IntegrationBank".
            DataBaseName = Connection.Instance.ConnectionParameter.IsHostedEnvironment
                ? Connection.Instance.ConnectionParameter.CompanyDb
                : "IntegrationBank";
            // Points the base adapter at this assembly, so the table and object definitions it
            // looks up come from here.
            Assembly = Assembly.GetExecutingAssembly();
        }

        private void DbMeldeVel_OnAfterCreate(object sender, DBEventArgs e)
        {
        }

        private void DbMeldeVel_OnBeforeUpdate(object sender, DBEventArgs e)
        {
            if ((e.OldVersion <= new Version("2.1.0.900")) && (e.OldVersion > new Version("0.0.0.001")))
            {
            }
        }

        private void DbMeldeVel_OnAfterUpdate(object sender, DBEventArgs e)
        {
        }

        /// <summary>
        /// Cria um objeto ligado ao banco de dados de integração
        /// </summary>
        /// <typeparam name="TT">Tipo do objeto</typeparam>
        /// <returns>Objeto criado</returns>
        public static TT CreateObject<TT>() where TT : DataObject, new()
        {
            // Each call builds a fresh adapter, so every object is bound to the integration
            // database chosen at that moment.
            return new DbMeldeVel().CreateBaseObject<TT>();
        }

        private TT CreateBaseObject<TT>() where TT : DataObject, new()
        {
            return base.CreateObject<TT>();
        }

        /// <summary>
        /// Obtém todos os objetos da tabela passada, caso encontre parâmetros de filtro os aplica
        /// </summary>
        public static List<TT> GetAll<TT>(params KeyValuePair<string, object>[] pParams)
            where TT : TableAdapter, new()
        {
            var obj = CreateObject<TT>();

            var query = new TableQuery(obj, false);

            // Every pair becomes a filter on the named column; with no pairs the query returns the
            // whole table. A key that isn't a column of the table fails at the indexer.
            foreach (var pair in pParams) query.Where.Add(new QueryParam(obj.Collumns[pair.Key], pair.Value));

            return (obj.FillCollection<TT>(query));
        }

        /// <summary>
        /// Buscar um objeto pela sua chave
        /// </summary>
        public static TT GetByKey<TT>(int pId) where TT : TableAdapter, new()
        {
            var obj = CreateObject<TT>();
            // Only single-column keys are accepted; a table with no key field makes Single() throw
            // instead.
            if (obj.KeyFields.Count > 1)
                throw new ArgumentOutOfRangeException("pId", "Quantidade de chaves primária inválidas.");

            obj.KeyFields.Single().Value = pId;
            // When the row isn't found, a fresh empty object is returned, never null, so callers
            // must check the key value.
            if (!obj.GetByKey()) obj = CreateObject<TT>();
            return obj;
        }

        /// <summary>
        /// Obtém um objeto pelo seu ID e realiza verificação
        /// </summary>
        public static TT GetByKey<TT>(int pId, string pObjectDescription) where TT : TableAdapter, new()
        {
            var obj = GetByKey<TT>(pId);
            // An id of 0 is rejected even if a row with key 0 exists, and a not-found result is
            // caught because the empty object's key differs from pId.
            if ((obj.KeyFields.First().Value.To<int>() != pId) || (pId == 0)
            ) throw new Exception($"Não encontrado {pObjectDescription} com o código {pId}.");
            return obj;
        }

        /// <summary>
        /// Salva todos os objetos de uma lista na sua tabela correspondente
        /// </summary>
        public static void SaveLines<T>(IList<T> pIList) where T : TableAdapter, new()
        {
            using (var trans = TransManager.GetTrans())
            {
                try
                {
                    var obj = CreateObject<T>();
                    obj.SaveLines(pIList);
                    trans.Complete();
                }
                catch
                {
                    // The transaction is left uncompleted, so it rolls back, and the exception is
                    // rethrown to the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// Salva um objeto na tabela correspondente
        /// </summary>
        public static void Save<T>(T pObj) where T : TableAdapter, new()
        {
            // A single object is saved through the same transactional path as a list of one.
            SaveLines(new List<T> {pObj});
        }
    }
}
