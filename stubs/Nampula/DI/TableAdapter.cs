// Stand-in for Nampula.DI (the add-on framework's data layer, not served): a record of a
// database table. The subclass declares its columns as TableAdapterField fields; the record
// reads, adds, updates and removes its row through the add-on's connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Nampula.DI
{
    public class TableAdapter : DataObject
    {
        private readonly List<TableAdapterField> _fields = new List<TableAdapterField>();
        private readonly Dictionary<string, TableAdapterField> _collumns =
            new Dictionary<string, TableAdapterField>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Picks up the TableAdapterField fields the subclasses declare, base class first; their
        /// initialisers have run by the time this constructor runs.
        /// </summary>
        protected TableAdapter()
        {
            var types = new Stack<Type>();
            for (var type = GetType(); type != typeof(TableAdapter); type = type.BaseType) types.Push(type);
            foreach (var type in types)
            foreach (var info in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (info.FieldType != typeof(TableAdapterField) || !(info.GetValue(this) is TableAdapterField field)) continue;
                field.Owner = this;
                _fields.Add(field);
                _collumns[field.Name] = field;
            }
            StateRecord = eState.stInsert;
        }

        /// <param name="pUserTable">Every table of the add-on passes false: a plain table, not an SAP
        /// user-defined one.</param>
        public TableAdapter(string tableName, bool pUserTable) : this()
        {
            TableName = tableName;
        }

        public event TableAdapterEventHandler OnBeforeAdd;
        public event TableAdapterEventHandler OnAfterAdd;
        public event TableAdapterEventHandler OnBeforeUpdate;
        public event TableAdapterEventHandler OnAfterUpdate;
        public event TableAdapterEventHandler OnBeforeRemove;
        public event TableAdapterEventHandler OnAfterSelect;
        public event TableAdapterEventHandler OnAfterCreate;
        public event TableAdapterEventHandler OnBeforeLoadValues;

        public string TableName { get; private set; }

        public IDictionary<string, TableAdapterField> Collumns => _collumns;

        public List<TableAdapterField> KeyFields => _fields.Where(f => f.IsKey).ToList();

        internal IReadOnlyList<TableAdapterField> Fields => _fields;

        /// <summary>
        /// New records start as stInsert, read ones as stNone; changing a field of a read record
        /// makes it stUpdate.
        /// </summary>
        public eState StateRecord { get; set; }

        public List<Log> LogCollection { get; set; }

        /// <summary>
        /// When set, Create seeds the table with InicialValues, which OnBeforeLoadValues fills.
        /// </summary>
        public bool InicialValue { get; set; }

        public List<TableAdapter> InicialValues { get; set; } = new List<TableAdapter>();

        internal string FullTableName => SqlStatement.TableName(DBName, TableName);

        internal void MarkUpdated()
        {
            if (StateRecord == eState.stNone) StateRecord = eState.stUpdate;
        }

        public List<TableAdapter> AssembleValues(Action<List<TableAdapter>> assemble)
        {
            var values = new List<TableAdapter>();
            assemble(values);
            return values;
        }

        public TableAdapterField GetTableField(string name) => _collumns[name];

        /// <summary>
        /// Takes the table, database, state and every field value of another record.
        /// </summary>
        public void CopyBy<T>(T source) where T : TableAdapter
        {
            TableName = source.TableName;
            DBName = source.DBName;
            foreach (var field in source._fields)
                if (_collumns.TryGetValue(field.Name, out var own)) own.Load(field.Value);
            StateRecord = source.StateRecord;
        }

        /// <summary>
        /// Reads the row whose key is in the key fields; false, with the record left as it was, when
        /// there is none.
        /// </summary>
        public bool GetByKey()
        {
            var statement = new SqlStatement("SELECT * FROM " + FullTableName);
            AppendKeyCondition(statement);
            var table = Connection.Instance.Query(statement);
            if (table.Rows.Count == 0) return false;

            LoadRow(table.Rows[0]);
            OnAfterSelect?.Invoke(this, new TableAdapterEventArgs());
            return true;
        }

        public void Add()
        {
            using (var trans = TransManager.GetTrans())
            {
                OnBeforeAdd?.Invoke(this, new TableAdapterEventArgs());

                var fields = _fields.Where(f => !f.IsIdentity).ToList();
                var statement = new SqlStatement("INSERT INTO " + FullTableName + " (")
                    .Append(string.Join(", ", fields.Select(f => SqlStatement.Quote(f.Name))))
                    .Append(") VALUES (");
                for (var i = 0; i < fields.Count; i++)
                    (i == 0 ? statement : statement.Append(", ")).AppendValue(fields[i].Value, fields[i].Type);
                statement.Append(")");

                var identity = _fields.FirstOrDefault(f => f.IsIdentity);
                if (identity == null)
                    Connection.Instance.Execute(statement);
                else if (Connection.Instance.IsHana)
                {
                    Connection.Instance.Execute(statement);
                    identity.Load(Connection.Instance.ExecuteScalar(new SqlStatement("SELECT CURRENT_IDENTITY_VALUE() FROM DUMMY")));
                }
                else
                    identity.Load(Connection.Instance.ExecuteScalar(statement.Append("; SELECT SCOPE_IDENTITY()")));

                StateRecord = eState.stNone;
                OnAfterAdd?.Invoke(this, new TableAdapterEventArgs());
                trans.Complete();
            }
        }

        public void Update()
        {
            using (var trans = TransManager.GetTrans())
            {
                OnBeforeUpdate?.Invoke(this, new TableAdapterEventArgs());

                var fields = _fields.Where(f => !f.IsKey && !f.IsIdentity).ToList();
                var statement = new SqlStatement("UPDATE " + FullTableName + " SET ");
                for (var i = 0; i < fields.Count; i++)
                    (i == 0 ? statement : statement.Append(", ")).Append(SqlStatement.Quote(fields[i].Name) + " = ")
                        .AppendValue(fields[i].Value, fields[i].Type);
                AppendKeyCondition(statement);
                if (fields.Count > 0) Connection.Instance.Execute(statement);

                StateRecord = eState.stNone;
                OnAfterUpdate?.Invoke(this, new TableAdapterEventArgs());
                trans.Complete();
            }
        }

        public void Remove()
        {
            using (var trans = TransManager.GetTrans())
            {
                OnBeforeRemove?.Invoke(this, new TableAdapterEventArgs());

                var statement = new SqlStatement("DELETE FROM " + FullTableName);
                AppendKeyCondition(statement);
                Connection.Instance.Execute(statement);

                StateRecord = eState.stNone;
                trans.Complete();
            }
        }

        /// <summary>
        /// Adds, updates or removes each line by its state, in one transaction; lines with no
        /// database of their own go to this record's.
        /// </summary>
        public void SaveLines<T>(IEnumerable<T> lines) where T : TableAdapter
        {
            using (var trans = TransManager.GetTrans())
            {
                foreach (var line in lines)
                {
                    if (string.IsNullOrEmpty(line.DBName)) line.DBName = DBName;
                    switch (line.StateRecord)
                    {
                        case eState.stInsert:
                            line.Add();
                            break;
                        case eState.stUpdate:
                            line.Update();
                            break;
                        case eState.stDelete:
                            line.Remove();
                            break;
                    }
                }
                trans.Complete();
            }
        }

        public DataTable GetData()
        {
            return GetData(new TableQuery(this, true));
        }

        public DataTable GetData(TableQuery query)
        {
            return Connection.Instance.Query(query.CreateStatement());
        }

        public List<T> FillCollection<T>(TableQuery query) where T : TableAdapter, new()
        {
            return FillCollection<T>(GetData(query).Rows);
        }

        /// <summary>
        /// One read record a row, in this record's database.
        /// </summary>
        public List<T> FillCollection<T>(DataRowCollection rows) where T : TableAdapter, new()
        {
            var list = new List<T>();
            foreach (DataRow row in rows)
            {
                var item = new T { DBName = DBName };
                item.LoadRow(row);
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Creates the table when it is missing, or adds the columns it lacks, then seeds it.
        /// </summary>
        public virtual void Create()
        {
            var created = TableSchema.CreateOrUpdate(this);
            if (created) OnAfterCreate?.Invoke(this, new TableAdapterEventArgs());
            LoadValues(created);
        }

        /// <summary>
        /// Adds the initial values the table lacks: by key, or, for a key the database numbers, only
        /// into a table just created.
        /// </summary>
        private void LoadValues(bool created)
        {
            if (!InicialValue) return;
            OnBeforeLoadValues?.Invoke(this, new TableAdapterEventArgs());
            foreach (var value in InicialValues)
            {
                value.DBName = DBName;
                var numbered = value.KeyFields.Any(f => f.IsIdentity);
                if (numbered ? !created : value.GetByKey()) continue;
                value.StateRecord = eState.stInsert;
                value.Add();
            }
        }

        private void LoadRow(DataRow row)
        {
            foreach (var field in _fields)
                if (row.Table.Columns.Contains(field.Name)) field.Load(row[field.Name]);
            StateRecord = eState.stNone;
        }

        private void AppendKeyCondition(SqlStatement statement)
        {
            var keys = KeyFields;
            if (keys.Count == 0) throw new InvalidOperationException($"A tabela [{TableName}] não tem chave.");
            for (var i = 0; i < keys.Count; i++)
                statement.Append(i == 0 ? " WHERE " : " AND ").Append(SqlStatement.Quote(keys[i].Name) + " = ")
                    .AppendValue(keys[i].Value, keys[i].Type);
        }
    }
}
