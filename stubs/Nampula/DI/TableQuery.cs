// Stand-in for Nampula.DI (the add-on framework's data layer, not served): a query on one table
// adapter's table, filtered by its Where conditions, all of which must hold.
using System.Collections.Generic;

namespace Nampula.DI
{
    public class TableQuery
    {
        /// <param name="pAllFields">Every column of the table is read either way; the flag only
        /// matters to queries that join tables.</param>
        public TableQuery(TableAdapter tableAdapter, bool pAllFields = true)
        {
            TableAdapter = tableAdapter;
        }

        public TableAdapter TableAdapter { get; }

        public List<QueryParam> Where { get; } = new List<QueryParam>();

        /// <summary>
        /// The database the query reads; the table adapter's own when none is set.
        /// </summary>
        public string DbName { get; set; }

        internal SqlStatement CreateStatement()
        {
            var statement = new SqlStatement("SELECT * FROM " + (DbName == null ? TableAdapter.FullTableName : SqlStatement.TableName(DbName, TableAdapter.TableName)));
            for (var i = 0; i < Where.Count; i++)
            {
                statement.Append(i == 0 ? " WHERE " : " AND ").Append(SqlStatement.Quote(Where[i].Field.Name));
                if (Where[i].Value == null) statement.Append(" IS NULL");
                else statement.Append(" = ").AppendValue(Where[i].Value);
            }
            return statement;
        }
    }
}
