// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// company's own database, reached as the session names it: Server (host:port), DbUserName and
// DbPassword, CompanyDB the schema searched first. The only database here is the stand-in behind
// the HANA client (stubs/Sap.Data.Hana), so every server type goes through that client. Values go
// as parameters ("?", in order).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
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

        /// <summary>
        /// The next number of a table's key column (its greatest + 1), as SAP numbers a new object.
        /// </summary>
        internal static int Proximo(Company company, string tabela, string coluna) =>
            Convert.ToInt32(Consultar(company, $"SELECT IFNULL(MAX(\"{coluna}\"), 0) + 1 FROM \"{tabela}\"").Linhas[0][0]);

        /// <summary>
        /// The rows of a query, each its values by column name (case aside).
        /// </summary>
        internal static List<Dictionary<string, object>> Linhas(Company company, string sql, params object[] valores)
        {
            var (colunas, linhas) = Consultar(company, sql, valores);
            return linhas.ConvertAll(linha =>
            {
                var valoresDaLinha = ValoresDoObjeto.NovaLinha();
                for (var i = 0; i < colunas.Count; i++)
                    valoresDaLinha[colunas[i]] = linha[i];
                return valoresDaLinha;
            });
        }

        /// <summary>
        /// A row's values by the DI API's names: those of the columns that the names map to, the empty
        /// ones left out.
        /// </summary>
        internal static Dictionary<string, object> Campos(Dictionary<string, object> linha, Dictionary<string, string> colunasDosCampos)
        {
            var campos = ValoresDoObjeto.NovaLinha();
            foreach (var campo in colunasDosCampos)
                if (linha.TryGetValue(campo.Value, out var valor) && valor != null)
                    campos[campo.Key] = valor;
            return campos;
        }

        /// <summary>
        /// The command that inserts a row: the values named as the table's columns (case aside), each
        /// as its column's type; the others, and those not set, are left out.
        /// </summary>
        internal static (string Sql, object[] Valores) Inserir(Company company, string tabela, Dictionary<string, object> valores)
        {
            var colunas = Colunas(company, tabela, valores);
            return ($"INSERT INTO \"{tabela}\" ({string.Join(", ", colunas.Select(c => $"\"{c.Nome}\""))}) VALUES ({string.Join(", ", colunas.Select(_ => "?"))})",
                colunas.Select(c => ObjetoDoSap.Converter(valores[c.Nome], c.Tipo)).ToArray());
        }

        /// <summary>
        /// The command that updates the rows whose key columns hold the key's values, as Inserir
        /// writes a row (the key's columns aside); none when no value names a column.
        /// </summary>
        internal static IEnumerable<(string Sql, object[] Valores)> Atualizar(Company company, string tabela, Dictionary<string, object> valores, params (string Coluna, object Valor)[] chave)
        {
            var colunas = Colunas(company, tabela, valores).Where(c => !chave.Any(k => string.Equals(k.Coluna, c.Nome, StringComparison.OrdinalIgnoreCase))).ToList();
            if (colunas.Count == 0)
                yield break;
            yield return ($"UPDATE \"{tabela}\" SET {string.Join(", ", colunas.Select(c => $"\"{c.Nome}\" = ?"))} WHERE {string.Join(" AND ", chave.Select(k => $"\"{k.Coluna}\" = ?"))}",
                colunas.Select(c => ObjetoDoSap.Converter(valores[c.Nome], c.Tipo)).Concat(chave.Select(k => k.Valor)).ToArray());
        }

        /// <summary>
        /// The table's columns that the values name (case aside) and hold, with their types.
        /// </summary>
        private static List<(string Nome, Type Tipo)> Colunas(Company company, string tabela, Dictionary<string, object> valores)
        {
            var colunas = new List<(string Nome, Type Tipo)>();
            using (var conexao = Abrir(company))
            using (var comando = Comando(conexao, $"SELECT * FROM \"{tabela}\" WHERE 1 = 0", new object[0]))
            using (var leitor = comando.ExecuteReader())
                for (var i = 0; i < leitor.FieldCount; i++)
                    if (valores.TryGetValue(leitor.GetName(i), out var valor) && valor != null && !"".Equals(valor))
                        colunas.Add((leitor.GetName(i), leitor.GetFieldType(i)));
            return colunas;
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
