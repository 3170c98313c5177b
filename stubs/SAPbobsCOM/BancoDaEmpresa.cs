// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// company's own database, reached as the session names it: Server (host:port), DbUserName and
// DbPassword, CompanyDB the schema searched first. The only database here is the stand-in behind
// the HANA client (stubs/Sap.Data.Hana), so every server type goes through that client. Values go
// as parameters ("?", in order).
using System;
using System.Collections.Generic;
using System.Data.Common;
using Sap.Data.Hana;

namespace SAPbobsCOM
{
    internal static class BancoDaEmpresa
    {
        internal static HanaConnection Abrir(Company company)
        {
            var partes = new DbConnectionStringBuilder
            {
                ["SERVERNODE"] = company.Server ?? "",
                ["UID"] = company.DbUserName ?? "",
                ["PWD"] = company.DbPassword ?? "",
                ["CURRENTSCHEMA"] = company.CompanyDB ?? "",
            };
            var conexao = new HanaConnection(partes.ConnectionString);
            conexao.Open();
            return conexao;
        }

        /// <summary>
        /// The names of the columns and the rows of a query, DBNull read as null.
        /// </summary>
        internal static (List<string> Colunas, List<object[]> Linhas) Consultar(Company company, string sql, params object[] valores)
        {
            using (var conexao = Abrir(company))
            using (var comando = Comando(conexao, sql, valores))
            using (var leitor = comando.ExecuteReader())
            {
                var colunas = new List<string>();
                for (var i = 0; i < leitor.FieldCount; i++)
                    colunas.Add(leitor.GetName(i));
                var linhas = new List<object[]>();
                while (leitor.Read())
                {
                    var linha = new object[leitor.FieldCount];
                    leitor.GetValues(linha);
                    linhas.Add(Array.ConvertAll(linha, valor => valor is DBNull ? null : valor));
                }
                return (colunas, linhas);
            }
        }

        /// <summary>
        /// Runs the commands in one transaction: all of them or, when one fails, none.
        /// </summary>
        internal static void Executar(Company company, params (string Sql, object[] Valores)[] comandos)
        {
            using (var conexao = Abrir(company))
            using (var transacao = conexao.BeginTransaction())
            {
                foreach (var (sql, valores) in comandos)
                    using (var comando = Comando(conexao, sql, valores))
                    {
                        comando.Transaction = transacao;
                        comando.ExecuteNonQuery();
                    }
                transacao.Commit();
            }
        }

        private static HanaCommand Comando(HanaConnection conexao, string sql, object[] valores)
        {
            var comando = conexao.CreateCommand();
            comando.CommandText = sql;
            for (var i = 0; i < valores.Length; i++)
                comando.Parameters.Add(new HanaParameter("p" + i, valores[i] ?? DBNull.Value));
            return comando;
        }
    }
}
