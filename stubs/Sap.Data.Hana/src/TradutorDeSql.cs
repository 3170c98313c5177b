// Part of the Sap.Data.Hana stand-in: rewrites the HANA SQL that the project, linq2db's SapHana
// provider and FluentMigrator's Hana generator send into PostgreSQL's, outside string literals,
// quoted names and comments. Only these forms are rewritten:
// - parameters: "?" (in order), ":name", ":"name"" and "@name" (when the command has that name);
// - CREATE COLUMN|ROW TABLE -> CREATE TABLE;
// - types: NVARCHAR(MAX)/NTEXT/NCLOB/CLOB -> TEXT, NVARCHAR/ALPHANUM/SHORTTEXT -> VARCHAR,
//   NCHAR -> CHAR, BLOB/VARBINARY(n) -> BYTEA, TINYINT -> SMALLINT, DOUBLE -> DOUBLE PRECISION,
//   BOOLEAN -> SMALLINT (HANA takes 1/0 for it), DATETIME/SECONDDATE -> TIMESTAMP,
//   MONEY -> DECIMAL(19,4), UNIQUEIDENTIFIER -> VARCHAR(36);
// - TRUE/FALSE -> 1/0 (BOOLEAN is SMALLINT); "NULL GENERATED ... AS IDENTITY" -> "GENERATED ...";
// - CURRENT_UTCTIMESTAMP -> the UTC time;
// - ALTER TABLE t ADD (c, ...) / ALTER (c type [NOT] NULL [DEFAULT v], ...) / DROP (c, ...) -> one
//   ADD COLUMN / ALTER COLUMN ... TYPE ... USING, SET|DROP NOT NULL, SET DEFAULT / DROP COLUMN each;
// - ALTER TABLE t DROP PRIMARY KEY -> drops the table's primary key constraint by its name;
// - DO BEGIN [DECLARE v T; ...] ... END -> DO $$ DECLARE ... BEGIN ... END $$ (":v" -> "v",
//   EXEC -> EXECUTE);
// - an unquoted table name after FROM, JOIN, UPDATE or INSERT INTO (SYS.name too) -> quoted in upper
//   case, as HANA folds it (PostgreSQL would fold it to lower case), and so is an unquoted qualifier
//   of a quoted name (OBOE."DueDate") that the command also names as a table, quoted or not;
// - CREATE PROCEDURE p ... LANGUAGE SQLSCRIPT ... -> a procedure p that refuses when called (SQLScript
//   needs HANA's own engine), so that DROP PROCEDURE p finds it;
// - RENAME COLUMN t.c TO d -> ALTER TABLE t RENAME COLUMN c TO d; RENAME TABLE a TO b;
// - UPDATE t [a] SET a.c = ... -> SET c = ... (PostgreSQL names no table in the SET list);
// - UPDATE [t] a SET ... FROM u b [INNER] JOIN t a ON x [JOIN v c ON y] [WHERE w], the target among the joined
//   tables by its alias, first or not (the payment migrations 20160922105501 and 20230313142159 send it, and
//   20260116094010 as UPDATE t a ... FROM t a JOIN u b) -> UPDATE t a SET ... FROM u b, v c WHERE (x) AND (y)
//   [AND (w)].
// - THEN T0."BaseRef" -> THEN CAST(T0."BaseRef" AS INTEGER) (TodasAsParcelas' integer "NumeroNota" CASE);
// DUMMY, the HANA functions and the catalog views are objects instead (ObjetosDoHana).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sap.Data.Hana
{
    internal static class TradutorDeSql
    {
        private const char Abre = '\u0001';
        private const char Fecha = '\u0002';
        private const string Token = "(?:\u0001\\d+\u0002|\\w+)";
        private const string Nome = Token + "(?:\\s*\\.\\s*" + Token + ")?";
        private const RegexOptions Opcoes = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private static readonly (Regex De, string Para)[] Trocas =
        {
            (new Regex(@"\bCREATE\s+(?:COLUMN|ROW)\s+TABLE\b", Opcoes), "CREATE TABLE"),
            (new Regex(@"\bNVARCHAR\s*\(\s*MAX\s*\)|\b(?:NTEXT|NCLOB|CLOB)\b", Opcoes), "TEXT"),
            (new Regex(@"\b(?:NVARCHAR|ALPHANUM|SHORTTEXT)\b", Opcoes), "VARCHAR"),
            (new Regex(@"\bNCHAR\b", Opcoes), "CHAR"),
            (new Regex(@"\bVARBINARY\s*\(\s*\d+\s*\)|\bBLOB\b", Opcoes), "BYTEA"),
            (new Regex(@"\b(?:TINYINT|BOOLEAN)\b", Opcoes), "SMALLINT"),
            (new Regex(@"\bDOUBLE\b(?!\s+PRECISION)", Opcoes), "DOUBLE PRECISION"),
            (new Regex(@"\b(?:DATETIME|SECONDDATE)\b", Opcoes), "TIMESTAMP"),
            (new Regex(@"\bMONEY\b", Opcoes), "DECIMAL(19,4)"),
            (new Regex(@"\bUNIQUEIDENTIFIER\b", Opcoes), "VARCHAR(36)"),
            (new Regex(@"\bTRUE\b", Opcoes), "1"),
            (new Regex(@"\bFALSE\b", Opcoes), "0"),
            (new Regex(@"(?<!\bNOT\s+)\bNULL\s+(?=GENERATED\s)", Opcoes), ""),
            (new Regex(@"\bCURRENT_UTCTIMESTAMP\b", Opcoes), "(now() AT TIME ZONE 'UTC')"),
            (new Regex(@"\bRENAME\s+COLUMN\s+((?:" + Token + @"\s*\.\s*)?" + Token + @")\s*\.\s*(" + Token + @")\s+TO\b", Opcoes), "ALTER TABLE $1 RENAME COLUMN $2 TO"),
            (new Regex(@"\bALTER\s+TABLE\s+(" + Nome + @")\s+DROP\s+PRIMARY\s+KEY\b", Opcoes), "DO $$$$ BEGIN EXECUTE (SELECT 'ALTER TABLE ' || conrelid::regclass || ' DROP CONSTRAINT ' || quote_ident(conname) FROM pg_constraint WHERE contype = 'p' AND conrelid = to_regclass('$1')); END $$$$"),
            (new Regex(@"\bRENAME\s+TABLE\s+(" + Nome + @")\s+TO\b", Opcoes), "ALTER TABLE $1 RENAME TO"),
        };

        private static readonly Regex AlterarComLista = new Regex(@"\bALTER\s+TABLE\s+(" + Nome + @")\s+(ADD|ALTER|DROP)\s*\(", Opcoes);
        private static readonly Regex ProcedimentoSqlScript = new Regex(@"^[\s\u0001\u0002\d]*CREATE\s+PROCEDURE\s+(" + Nome + @")[\s\S]*?\bLANGUAGE\s+SQLSCRIPT\b[\s\S]*$", Opcoes);
        private static readonly Regex TabelaSemAspas = new Regex(@"(\b(?:FROM|JOIN|UPDATE|INSERT\s+INTO)\s+)(?:(SYS|INFORMATION_SCHEMA)\s*\.\s*)?(?!(?:SELECT|LATERAL|ONLY|SET|OF|NOWAIT|SKIP)\b)([A-Za-z_][A-Za-z0-9_]*)\b(?!\s*[.(])", Opcoes);
        private static readonly Regex ListaDoSet = new Regex(@"^(\s*UPDATE\s[\s\S]*?\bSET\s)([\s\S]*?)(?=\b(?:FROM|WHERE)\b|$)", Opcoes);
        private static readonly Regex ColunaQualificada = new Regex(@"(^|,)(\s*)(?:" + Token + @"\s*\.\s*)+(" + Token + @"\s*=)", Opcoes);
        private static readonly Regex AlvoPeloApelido = new Regex(@"^(\s*UPDATE\s+)(?:" + Nome + @"\s+)?(\w+)(\s+SET\s[\s\S]*?)\bFROM\s+([\s\S]*?)(?:\s+WHERE\s+([\s\S]*))?$", Opcoes);
        private static readonly Regex Juncao = new Regex(@"\s+(?:INNER\s+)?JOIN\s+", Opcoes);
        private static readonly Regex ItemDaJuncao = new Regex(@"^(" + Nome + @")\s+(\w+)(?:\s+ON\s+([\s\S]+))?$", Opcoes);
        private static readonly Regex Qualificador = new Regex(@"(?<![\w"".\u0002])([A-Za-z_]\w*)(?=\s*\.\s*\u0001)", Opcoes);
        private static readonly Regex InicioDoBloco = new Regex(@"^\s*DO\s+BEGIN\b\s*", Opcoes);
        private static readonly Regex Declaracao = new Regex(@"^(?:DECLARE\s+[^;]+;\s*)+", Opcoes);
        private static readonly Regex Nulidade = new Regex(@"\s+(NOT\s+)?NULL\b", Opcoes);
        private static readonly Regex ThenBaseRef = new Regex(@"\bTHEN\s+(T0\s*\.\s*)\u0001(\d+)\u0002", Opcoes);
        private static readonly Regex PadraoDaColuna = new Regex(@"\s+DEFAULT\s+(.+)$", Opcoes | RegexOptions.Singleline);

        /// <summary>The PostgreSQL text of a HANA command, and the parameter of each @pN it holds.</summary>
        public static string Traduzir(string sql, HanaParameterCollection parametros, List<HanaParameter> usados)
        {
            var guardados = new List<string>();
            var texto = new StringBuilder();
            var posicional = 0;
            for (var i = 0; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'' || c == '"')
                {
                    var fim = FimDoTrecho(sql, i, c);
                    Guardar(texto, guardados, sql.Substring(i, fim - i));
                    i = fim - 1;
                }
                else if (c == '-' && Proximo(sql, i) == '-' || c == '/' && Proximo(sql, i) == '*')
                {
                    var fim = c == '-' ? sql.IndexOf('\n', i) : sql.IndexOf("*/", i + 2, StringComparison.Ordinal) + 2;
                    fim = fim <= 1 ? sql.Length : fim;
                    Guardar(texto, guardados, sql.Substring(i, fim - i));
                    i = fim - 1;
                }
                else if (c == '?' && posicional < parametros.Count)
                {
                    texto.Append(Marcador(parametros.Itens[posicional++], usados));
                }
                else if ((c == ':' || c == '@') && Proximo(sql, i) != ':' && (i == 0 || sql[i - 1] != ':')
                         && LerNome(sql, i + 1, out var nome, out var fimDoNome) && parametros.Obter(nome) is HanaParameter parametro)
                {
                    texto.Append(Marcador(parametro, usados));
                    i = fimDoNome - 1;
                }
                else
                {
                    texto.Append(c);
                }
            }

            var resultado = AtualizarPeloApelido(texto.ToString());
            var citados = new HashSet<string>(guardados.Where(g => g.StartsWith("\"")).Select(g => g.Trim('"')));
            resultado = TabelaSemAspas.Replace(resultado, m => m.Groups[2].Value.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) ? m.Value
                : m.Groups[1].Value + (m.Groups[2].Success ? "\"" + m.Groups[2].Value.ToUpperInvariant() + "\"." : "") + "\"" + Citado(citados, m.Groups[3].Value) + "\"");
            foreach (var (de, para) in Trocas)
                resultado = de.Replace(resultado, para);
            resultado = AlterarListas(resultado);
            resultado = ListaDoSet.Replace(resultado, m => m.Groups[1].Value + ColunaQualificada.Replace(m.Groups[2].Value, "$1$2$3"));
            resultado = Qualificador.Replace(resultado, m => citados.Contains(m.Value.ToUpperInvariant()) ? "\"" + m.Value.ToUpperInvariant() + "\"" : m.Value);
            resultado = BlocoAnonimo(resultado);
            resultado = ProcedimentoSqlScript.Replace(resultado, "CREATE OR REPLACE PROCEDURE $1() LANGUAGE plpgsql AS $$$$ BEGIN RAISE EXCEPTION 'SQLScript procedure: only SAP HANA runs it'; END $$$$");

            // TodasAsParcelas' "NumeroNota" CASE mixes OPCH."Serial" (integer) with JDT1."BaseRef" (text): HANA
            // converts the text branch to the integer of the first, PostgreSQL refuses mixed CASE types.
            resultado = ThenBaseRef.Replace(resultado, m => guardados[int.Parse(m.Groups[2].Value)] == "\"BaseRef\""
                ? "THEN CAST(" + m.Groups[1].Value + Abre + m.Groups[2].Value + Fecha + " AS INTEGER)" : m.Value);

            return Regex.Replace(resultado, Abre + @"(\d+)" + Fecha, m => guardados[int.Parse(m.Groups[1].Value)]);
        }

        private static string Citado(HashSet<string> citados, string nome)
        {
            citados.Add(nome.ToUpperInvariant());
            return nome.ToUpperInvariant();
        }

        private static string Marcador(HanaParameter parametro, List<HanaParameter> usados)
        {
            usados.Add(parametro);
            return "@p" + (usados.Count - 1);
        }

        private static void Guardar(StringBuilder texto, List<string> guardados, string trecho)
        {
            texto.Append(Abre).Append(guardados.Count).Append(Fecha);
            guardados.Add(trecho);
        }

        private static char Proximo(string sql, int i) => i + 1 < sql.Length ? sql[i + 1] : '\0';

        // The end of a literal or quoted name; a doubled delimiter stands for itself.
        private static int FimDoTrecho(string sql, int inicio, char delimitador)
        {
            var i = inicio + 1;
            while (i < sql.Length)
            {
                if (sql[i] == delimitador)
                {
                    if (Proximo(sql, i) != delimitador)
                        return i + 1;
                    i++;
                }
                i++;
            }
            return sql.Length;
        }

        private static bool LerNome(string sql, int inicio, out string nome, out int fim)
        {
            if (inicio < sql.Length && sql[inicio] == '"')
            {
                fim = FimDoTrecho(sql, inicio, '"');
                nome = sql.Substring(inicio + 1, Math.Max(0, fim - inicio - 2));
                return true;
            }
            fim = inicio;
            while (fim < sql.Length && (char.IsLetterOrDigit(sql[fim]) || sql[fim] == '_'))
                fim++;
            nome = sql.Substring(inicio, fim - inicio);
            return nome.Length > 0 && !char.IsDigit(nome[0]);
        }

        // UPDATE [t] a SET ... FROM u b JOIN t a ON x ... -> UPDATE t a SET ... FROM u b WHERE (x) ...; inner joins only.
        private static string AtualizarPeloApelido(string sql)
        {
            var m = AlvoPeloApelido.Match(sql);
            if (!m.Success || Regex.IsMatch(m.Groups[4].Value, @"[()]|\b(?:LEFT|RIGHT|FULL|OUTER|CROSS)\b", Opcoes))
                return sql;
            var itens = Juncao.Split(m.Groups[4].Value.Trim()).Select(i => ItemDaJuncao.Match(i.Trim())).ToList();
            var alvo = itens.FindIndex(i => i.Success && i.Groups[2].Value.Equals(m.Groups[2].Value, StringComparison.OrdinalIgnoreCase));
            if (itens.Count < 2 || alvo < 0 || itens.Any(i => !i.Success))
                return sql;
            var condicoes = itens.Where(i => i.Groups[3].Success).Select(i => "(" + i.Groups[3].Value.Trim() + ")").ToList();
            if (m.Groups[5].Success)
                condicoes.Add("(" + m.Groups[5].Value.Trim() + ")");
            return m.Groups[1].Value + itens[alvo].Groups[1].Value + " " + m.Groups[2].Value + m.Groups[3].Value
                + "FROM " + string.Join(", ", itens.Where((i, n) => n != alvo).Select(i => i.Groups[1].Value + " " + i.Groups[2].Value))
                + (condicoes.Count > 0 ? " WHERE " + string.Join(" AND ", condicoes) : "");
        }

        // DO BEGIN DECLARE n INT; ... :n ... EXEC '...'; END -> DO $$ DECLARE n INT; BEGIN ... n ... EXECUTE '...'; END $$
        private static string BlocoAnonimo(string sql)
        {
            var m = InicioDoBloco.Match(sql);
            if (!m.Success)
                return sql;
            var corpo = sql.Substring(m.Index + m.Length);
            var declaracoes = Declaracao.Match(corpo);
            corpo = corpo.Substring(declaracoes.Length);
            corpo = Regex.Replace(corpo, @":(\w+)", "$1");
            corpo = Regex.Replace(corpo, @"\bEXEC\b", "EXECUTE", Opcoes);
            return sql.Substring(0, m.Index) + "DO $$ " + declaracoes.Value + "BEGIN " + Regex.Replace(corpo, @"\bEND\s*;?\s*$", "END $$$$", Opcoes);
        }

        // ALTER TABLE t ADD|ALTER|DROP ( ... ): one clause per column of the list.
        private static string AlterarListas(string sql)
        {
            Match m;
            while ((m = AlterarComLista.Match(sql)).Success)
            {
                var abre = m.Index + m.Length;
                var nivel = 1;
                var fecha = abre;
                var partes = new List<string>();
                var inicioDaParte = abre;
                for (; fecha < sql.Length && nivel > 0; fecha++)
                {
                    if (sql[fecha] == '(') nivel++;
                    else if (sql[fecha] == ')') nivel--;
                    if (nivel == 0 || nivel == 1 && sql[fecha] == ',')
                    {
                        partes.Add(sql.Substring(inicioDaParte, fecha - inicioDaParte).Trim());
                        inicioDaParte = fecha + 1;
                    }
                }

                var acao = m.Groups[2].Value.ToUpperInvariant();
                var clausulas = partes.Where(p => p.Length > 0).Select(p =>
                    acao == "ADD" ? "ADD COLUMN " + p :
                    acao == "DROP" ? "DROP COLUMN " + p :
                    AlterarColuna(p));
                sql = sql.Substring(0, m.Index) + "ALTER TABLE " + m.Groups[1].Value + " " + string.Join(", ", clausulas) + sql.Substring(fecha);
            }
            return sql;
        }

        // "c type [DEFAULT v] [NOT] NULL" -> ALTER COLUMN c TYPE type USING c::type, SET|DROP NOT NULL, SET DEFAULT v.
        private static string AlterarColuna(string definicao)
        {
            var espaco = definicao.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
            var coluna = definicao.Substring(0, espaco);
            var resto = definicao.Substring(espaco).Trim();
            var nulidade = Nulidade.Match(" " + resto);
            var padrao = PadraoDaColuna.Match(" " + Nulidade.Replace(" " + resto, string.Empty));
            var tipo = PadraoDaColuna.Replace(Nulidade.Replace(" " + resto, string.Empty), string.Empty).Trim();

            var clausulas = new List<string> { $"ALTER COLUMN {coluna} TYPE {tipo} USING {coluna}::{tipo}" };
            if (nulidade.Success)
                clausulas.Add($"ALTER COLUMN {coluna} " + (nulidade.Groups[1].Success ? "SET NOT NULL" : "DROP NOT NULL"));
            if (padrao.Success)
                clausulas.Add($"ALTER COLUMN {coluna} SET DEFAULT {padrao.Groups[1].Value.Trim()}");
            return string.Join(", ", clausulas);
        }
    }
}
