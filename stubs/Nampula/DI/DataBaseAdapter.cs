// Stand-in for Nampula.DI (the add-on framework's data layer, not served): one database of the
// add-on and the assembly whose table adapters it holds.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Nampula.DI
{
    public class DataBaseAdapter
    {
        /// <summary>
        /// Leaves the transactions' isolation level as the server gives it.
        /// </summary>
        public bool NotCheckIsoationLevel { get; set; }

        public string DataBaseName { get; set; }

        public Assembly Assembly { get; set; }

        /// <summary>
        /// Set by Start when the database was behind the assembly's version and has been brought up
        /// to it.
        /// </summary>
        public bool UpdateVersion { get; private set; }

        /// <summary>
        /// A new object bound to this database.
        /// </summary>
        protected TT CreateObject<TT>() where TT : DataObject, new()
        {
            return new TT { DBName = DataBaseName };
        }

        /// <summary>
        /// Connects with the parameters, creates the database when missing and, when it holds an
        /// older version of the assembly's tables, creates or completes and seeds every table adapter
        /// of the assembly, then records the new version.
        /// </summary>
        public void Start(ConnectionParameter param, BackgroundWorker worker)
        {
            var connection = Connection.Instance;
            if (connection.ConnectionParameter != param) connection.Connect(param);
            CreateDataBaseIfMissing();

            var name = Assembly.GetName().Name;
            var current = Assembly.GetName().Version;
            var version = CreateObject<DataBaseVersion>();
            version.Create();
            version.Name = name;
            var found = version.GetByKey();
            UpdateVersion = !found || new Version(version.Version) < current;
            if (!UpdateVersion) return;

            var types = Assembly.GetTypes()
                .Where(t => typeof(TableAdapter).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                            && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            for (var i = 0; i < types.Count; i++)
            {
                var adapter = (TableAdapter)Activator.CreateInstance(types[i]);
                adapter.DBName = DataBaseName;
                if (worker?.WorkerReportsProgress == true)
                    worker.ReportProgress(i * 100 / types.Count, Tuple.Create(100, $"Atualizando a tabela {adapter.TableName}"));
                adapter.Create();
            }

            version.Version = current.ToString();
            if (found) version.Update();
            else version.Add();
        }

        private void CreateDataBaseIfMissing()
        {
            if (string.IsNullOrEmpty(DataBaseName)) return;
            var connection = Connection.Instance;
            var exists = connection.IsHana
                ? new SqlStatement("SELECT COUNT(*) FROM SYS.SCHEMAS WHERE SCHEMA_NAME = ").AppendValue(DataBaseName)
                : new SqlStatement("SELECT COUNT(*) FROM sys.databases WHERE name = ").AppendValue(DataBaseName);
            if (Convert.ToInt32(connection.ExecuteScalar(exists)) > 0) return;
            connection.Execute(new SqlStatement((connection.IsHana ? "CREATE SCHEMA " : "CREATE DATABASE ") + SqlStatement.Quote(DataBaseName)));
        }
    }
}
