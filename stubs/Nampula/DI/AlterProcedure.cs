// Stand-in for Nampula.DI (the add-on framework's data layer, not served): keeps the add-on's own
// blocks, between a start and an end marker, inside a stored procedure of the company database
// (SAP's SBO_SP_TransactionNotification), on SQL Server or HANA.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Nampula.DI
{
    public class AlterProcedure
    {
        public struct SpNames
        {
            public static readonly string TransNotification = "SBO_SP_TransactionNotification";
        }

        public bool Exists(string procName, string companyDb, string startText)
        {
            return GetDefinition(procName, companyDb).IndexOf(startText, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Replaces the block between the markers with the content, or, the first time, puts it just
        /// before the procedure returns its error values.
        /// </summary>
        public void UpdateProc(string procName, string companyDb, string startText, string endText, StringBuilder content)
        {
            var definition = GetDefinition(procName, companyDb);
            var block = startText + Environment.NewLine + content + endText;

            var start = definition.IndexOf(startText, StringComparison.Ordinal);
            var end = start < 0 ? -1 : definition.IndexOf(endText, start, StringComparison.Ordinal);
            if (end >= 0)
                definition = definition.Remove(start, end + endText.Length - start).Insert(start, block);
            else
            {
                var returnValues = Regex.Matches(definition, Connection.Instance.IsHana ? @"select\s+:error" : @"select\s+@error", RegexOptions.IgnoreCase);
                var at = returnValues.Count > 0 ? returnValues[returnValues.Count - 1].Index : LastEnd(definition);
                definition = definition.Insert(at, block + Environment.NewLine);
            }
            Save(procName, companyDb, definition);
        }

        /// <summary>
        /// Declares the variable at the start of the HANA procedure's body, once.
        /// </summary>
        public void AddVariablesToHanaProcedure(string procName, string companyDb, string variables)
        {
            var definition = GetDefinition(procName, companyDb);
            var declaration = "DECLARE " + variables + ";";
            if (definition.IndexOf(declaration, StringComparison.OrdinalIgnoreCase) >= 0) return;

            var begin = Regex.Match(definition, @"\bBEGIN\b", RegexOptions.IgnoreCase);
            if (!begin.Success) throw new InvalidOperationException($"Procedure [{procName}] sem BEGIN.");
            Save(procName, companyDb, definition.Insert(begin.Index + begin.Length, Environment.NewLine + declaration));
        }

        private static int LastEnd(string definition)
        {
            var ends = Regex.Matches(definition, @"\bEND\b", RegexOptions.IgnoreCase);
            return ends.Count > 0 && Connection.Instance.IsHana ? ends[ends.Count - 1].Index : definition.Length;
        }

        private static string GetDefinition(string procName, string companyDb)
        {
            var statement = Connection.Instance.IsHana
                ? new SqlStatement("SELECT DEFINITION FROM SYS.PROCEDURES WHERE SCHEMA_NAME = ").AppendValue(companyDb)
                    .Append(" AND PROCEDURE_NAME = ").AppendValue(procName)
                : new SqlStatement("SELECT m.definition FROM " + SqlStatement.Quote(companyDb) + ".sys.sql_modules m INNER JOIN " +
                                   SqlStatement.Quote(companyDb) + ".sys.objects o ON o.object_id = m.object_id WHERE o.name = ")
                    .AppendValue(procName);
            var definition = Connection.Instance.ExecuteScalar(statement) as string;
            if (definition == null) throw new InvalidOperationException($"Procedure [{procName}] não encontrada em [{companyDb}].");
            return definition;
        }

        private static void Save(string procName, string companyDb, string definition)
        {
            var connection = Connection.Instance;
            if (!connection.IsHana)
            {
                var alter = new Regex(@"\bCREATE\s+PROC(EDURE)?\b", RegexOptions.IgnoreCase).Replace(definition, "ALTER PROCEDURE", 1);
                connection.Execute(new SqlStatement("EXEC " + SqlStatement.Quote(companyDb) + ".sys.sp_executesql ").AppendValue(alter));
                return;
            }

            var schema = (string)connection.ExecuteScalar(new SqlStatement("SELECT CURRENT_SCHEMA FROM DUMMY"));
            connection.Execute(new SqlStatement("SET SCHEMA " + SqlStatement.Quote(companyDb)));
            try
            {
                connection.Execute(new SqlStatement("DROP PROCEDURE " + SqlStatement.Quote(companyDb) + "." + SqlStatement.Quote(procName)));
                connection.Execute(new SqlStatement(definition));
            }
            finally
            {
                connection.Execute(new SqlStatement("SET SCHEMA " + SqlStatement.Quote(schema)));
            }
        }
    }
}
