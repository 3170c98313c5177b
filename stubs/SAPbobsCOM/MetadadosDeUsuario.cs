// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// the user tables and user fields of a company. For a connected session they are the company's own,
// as SAP keeps them: the tables listed in OUTB, each made as the table "@name" (Code, Name) in the
// company's database, and the fields listed in CUFD, each made as the column U_name of its table
// (of each marketing document's table of that kind, for a document's table);
// removing one drops it. The valid values of a field are kept with the loaded field only. A session
// that never connected (no database named) keeps them in memory for the process instead, one set per
// server and company database. Each change to the database is one transaction.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    internal class MetadadosDeUsuario
    {
        private static readonly ConcurrentDictionary<string, MetadadosDeUsuario> PorEmpresa = new ConcurrentDictionary<string, MetadadosDeUsuario>(StringComparer.OrdinalIgnoreCase);

        private readonly Company _banco;

        internal readonly Dictionary<string, string> Tabelas = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal readonly List<CampoDeUsuario> Campos = new List<CampoDeUsuario>();

        private MetadadosDeUsuario(Company banco)
        {
            _banco = banco;
        }

        internal static MetadadosDeUsuario Da(Company company)
        {
            if (!company.Connected)
                return PorEmpresa.GetOrAdd($"{company.Server}|{company.CompanyDB}", _ => new MetadadosDeUsuario(null));

            var metadados = new MetadadosDeUsuario(company);
            foreach (var linha in BancoDaEmpresa.Consultar(company, "SELECT \"TableName\", \"TableDescription\" FROM \"OUTB\"").Linhas)
                metadados.Tabelas[(string)linha[0]] = (string)linha[1];
            foreach (var linha in BancoDaEmpresa.Consultar(company, "SELECT \"TableID\", \"FieldID\", \"AliasID\", \"Descr\", \"TypeID\", \"EditType\", \"EditSize\", \"Dflt\", \"NotNull\", \"RTable\" FROM \"CUFD\"").Linhas)
                metadados.Campos.Add(new CampoDeUsuario
                {
                    Tabela = (string)linha[0],
                    Id = Convert.ToInt32(linha[1]),
                    Nome = (string)linha[2],
                    Descricao = (string)linha[3],
                    Tipo = (BoFieldTypes)Math.Max(0, TiposDaColuna.IndexOf(Convert.ToString(linha[4]) ?? "A")),
                    SubTipo = string.IsNullOrWhiteSpace(Convert.ToString(linha[5])) ? BoFldSubTypes.st_None : (BoFldSubTypes)Convert.ToString(linha[5])[0],
                    Tamanho = Convert.ToInt32(linha[6] ?? 0),
                    ValorPadrao = (string)linha[7],
                    Obrigatorio = Convert.ToString(linha[8]) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                    TabelaVinculada = (string)linha[9],
                });
            return metadados;
        }

        internal CampoDeUsuario Campo(string tabela, int idDoCampo) =>
            Campos.Find(c => string.Equals(c.Tabela, tabela, StringComparison.OrdinalIgnoreCase) && c.Id == idDoCampo);

        internal CampoDeUsuario Campo(string tabela, string nome) =>
            Campos.Find(c => string.Equals(c.Tabela, tabela, StringComparison.OrdinalIgnoreCase) && string.Equals(c.Nome, nome, StringComparison.OrdinalIgnoreCase));

        internal void AdicionarTabela(string nome, string descricao)
        {
            if (_banco != null)
            {
                var comandos = new List<(string, object[])> { Comando("INSERT INTO \"OUTB\" (\"TableName\", \"TableDescription\") VALUES (?, ?)", nome, descricao) };
                if (!Existe("SELECT COUNT(*) FROM SYS.TABLES WHERE SCHEMA_NAME = ? AND TABLE_NAME = ?", _banco.CompanyDB, "@" + nome))
                    comandos.Add(Comando($"CREATE COLUMN TABLE {Nome("@" + nome)} (\"Code\" NVARCHAR(50) NOT NULL PRIMARY KEY, \"Name\" NVARCHAR(100))"));
                BancoDaEmpresa.Executar(_banco, comandos.ToArray());
            }
            Tabelas[nome] = descricao;
        }

        /// <summary>
        /// The fields of a user table are named after it with the @ in front, and go with it.
        /// </summary>
        internal void RemoverTabela(string nome)
        {
            if (_banco != null)
            {
                BancoDaEmpresa.Executar(_banco, Comando("DELETE FROM \"CUFD\" WHERE \"TableID\" = ?", "@" + nome),
                    Comando("DELETE FROM \"OUTB\" WHERE \"TableName\" = ?", nome), Comando($"DROP TABLE {Nome("@" + nome)}"));
            }
            Tabelas.Remove(nome);
            Campos.RemoveAll(c => string.Equals(c.Tabela, "@" + nome, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Ids are numbered per table, from 0, as the fields of a table are created. A column that
        /// the table already holds is kept as it is.
        /// </summary>
        internal void AdicionarCampo(CampoDeUsuario campo)
        {
            campo.Id = 0;
            foreach (var outro in Campos)
                if (string.Equals(outro.Tabela, campo.Tabela, StringComparison.OrdinalIgnoreCase) && outro.Id >= campo.Id)
                    campo.Id = outro.Id + 1;
            if (_banco != null)
            {
                var comandos = new List<(string, object[])>
                {
                    Comando("INSERT INTO \"CUFD\" (\"TableID\", \"FieldID\", \"AliasID\", \"Descr\", \"TypeID\", \"EditType\", \"SizeID\", \"EditSize\", \"Dflt\", \"NotNull\", \"RTable\") VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                        new object[] { campo.Tabela, (short)campo.Id }.Concat(ValoresDoCufd(campo)).ToArray())
                };
                var tabelas = TabelasDoCampo(campo.Tabela).ToList();
                var semAColuna = BancoDaEmpresa.Consultar(_banco, "SELECT TABLE_NAME FROM SYS.TABLES WHERE SCHEMA_NAME = ? AND TABLE_NAME IN (" + string.Join(", ", tabelas.Select(_ => "?"))
                    + ") AND TABLE_NAME NOT IN (SELECT TABLE_NAME FROM SYS.TABLE_COLUMNS WHERE SCHEMA_NAME = ? AND COLUMN_NAME = ?)",
                    new object[] { _banco.CompanyDB }.Concat(tabelas).Concat(new object[] { _banco.CompanyDB, "U_" + campo.Nome }).ToArray()).Linhas.ConvertAll(linha => (string)linha[0]);
                foreach (var tabela in tabelas)
                    if (semAColuna.Contains(tabela))
                        comandos.Add(Comando($"ALTER TABLE {Nome(tabela)} ADD ({Nome("U_" + campo.Nome)} {TipoDaColuna(campo)})"));
                BancoDaEmpresa.Executar(_banco, comandos.ToArray());
            }
            Campos.Add(campo);
        }

        /// <summary>
        /// The column takes the field's new type or size (the same ones leave it as it is: a view may
        /// read it); a new name renames it.
        /// </summary>
        internal void AlterarCampo(CampoDeUsuario campo, string nomeAnterior, string tipoAnterior)
        {
            if (_banco != null)
            {
                var comandos = new List<(string, object[])>();
                if (!string.Equals(nomeAnterior, campo.Nome, StringComparison.Ordinal))
                    comandos.Add(Comando($"RENAME COLUMN {Nome(campo.Tabela)}.{Nome("U_" + nomeAnterior)} TO {Nome("U_" + campo.Nome)}"));
                if (TipoDaColuna(campo) != tipoAnterior)
                    comandos.Add(Comando($"ALTER TABLE {Nome(campo.Tabela)} ALTER ({Nome("U_" + campo.Nome)} {TipoDaColuna(campo)})"));
                comandos.Add(Comando("UPDATE \"CUFD\" SET \"AliasID\" = ?, \"Descr\" = ?, \"TypeID\" = ?, \"EditType\" = ?, \"SizeID\" = ?, \"EditSize\" = ?, \"Dflt\" = ?, \"NotNull\" = ?, \"RTable\" = ? WHERE \"TableID\" = ? AND \"FieldID\" = ?",
                    ValoresDoCufd(campo).Concat(new object[] { campo.Tabela, (short)campo.Id }).ToArray()));
                BancoDaEmpresa.Executar(_banco, comandos.ToArray());
            }
        }

        internal void RemoverCampo(CampoDeUsuario campo)
        {
            if (_banco != null)
            {
                BancoDaEmpresa.Executar(_banco, Comando("DELETE FROM \"CUFD\" WHERE \"TableID\" = ? AND \"FieldID\" = ?", campo.Tabela, (short)campo.Id),
                    Comando($"ALTER TABLE {Nome(campo.Tabela)} DROP ({Nome("U_" + campo.Nome)})"));
            }
            Campos.Remove(campo);
        }

        /// <summary>
        /// Runs a change: 0, or the company's last error with the change's error message.
        /// </summary>
        internal static int Gravar(Func<int, string, int> falhar, Action gravar)
        {
            try
            {
                gravar();
                return falhar(0, "");
            }
            catch (Exception e)
            {
                return falhar(-1, e.Message);
            }
        }

        // The letters CUFD's TypeID gives the types, in BoFieldTypes' order.
        private const string TiposDaColuna = "AMNDB";

        internal static string TipoDaColuna(CampoDeUsuario campo)
        {
            switch (campo.Tipo)
            {
                case BoFieldTypes.db_Memo: return "NCLOB";
                case BoFieldTypes.db_Numeric: return "INTEGER";
                case BoFieldTypes.db_Date: return "TIMESTAMP";
                case BoFieldTypes.db_Float: return "DECIMAL(21,6)";
                default: return "NVARCHAR(" + (campo.Tamanho > 0 ? campo.Tamanho : 254).ToString(CultureInfo.InvariantCulture) + ")";
            }
        }

        // The marketing documents share their user fields, as in SAP: a field of one document's
        // header (OINV), lines (INV1), instalments (INV6), ... is a column of that table of each.
        private static readonly string[] Documentos = { "INV", "RIN", "DPI", "PCH", "RPC", "DPO", "RDR" };

        private static IEnumerable<string> TabelasDoCampo(string tabela)
        {
            foreach (var documento in Documentos)
            {
                var indice = tabela.IndexOf(documento, StringComparison.OrdinalIgnoreCase);
                if ((indice == 1 && tabela.Length == 4 && char.ToUpperInvariant(tabela[0]) == 'O') || (indice == 0 && tabela.Length > 3 && char.IsDigit(tabela[3])))
                {
                    foreach (var outro in Documentos)
                        yield return tabela.Substring(0, indice) + outro + tabela.Substring(indice + 3);
                    yield break;
                }
            }
            yield return tabela;
        }

        // CUFD's values of a field, from AliasID to RTable.
        private static object[] ValoresDoCufd(CampoDeUsuario campo) =>
            new object[]
            {
                campo.Nome, campo.Descricao, TiposDaColuna[(int)campo.Tipo].ToString(), campo.SubTipo == BoFldSubTypes.st_None ? "" : ((char)campo.SubTipo).ToString(),
                (short)campo.Tamanho, (short)campo.Tamanho, campo.ValorPadrao, campo.Obrigatorio == BoYesNoEnum.tYES ? "Y" : "N", campo.TabelaVinculada,
            };

        private static (string, object[]) Comando(string sql, params object[] valores) => (sql, valores);

        private static string Nome(string nome) => "\"" + nome.Replace("\"", "\"\"") + "\"";

        private bool Existe(string sql, params object[] valores) =>
            Convert.ToInt32(BancoDaEmpresa.Consultar(_banco, sql, valores).Linhas[0][0]) > 0;
    }

    internal class CampoDeUsuario
    {
        internal int Id;
        internal string Tabela;
        internal string Nome;
        internal string Descricao;
        internal BoFieldTypes Tipo;
        internal BoFldSubTypes SubTipo;
        internal int Tamanho;
        internal BoYesNoEnum Obrigatorio;
        internal string TabelaVinculada;
        internal string ValorPadrao;
        internal UDFLinkedSystemObjectTypesEnum ObjetoVinculado;
        internal List<KeyValuePair<string, string>> ValoresValidos = new List<KeyValuePair<string, string>>();
    }
}
