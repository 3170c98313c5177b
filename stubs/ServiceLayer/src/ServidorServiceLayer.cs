// Stand-in for the SAP Business One Service Layer (SAP's own server, the host's sign-in), which cannot
// be had here. It listens on this machine, at the address that a registry entry's ServiceLayer setting
// gives, and answers only the sign-in that TortaRia.Web.API's login sends:
// - POST Login {CompanyDB, UserName, Password}: a session (SessionId, Version, SessionTimeout, and the
//   B1SESSION cookie) when the company database is a schema of the database stand-in and its OUSR holds
//   the user (USER_CODE; a name with a domain, DOMAIN\user, as U_NAME), else SAP's error answer. The
//   password is not checked: SAP's stored hashes cannot be checked here;
// - POST Logout: ends the session of the B1SESSION cookie;
// - POST UsersService_GetCurrentUser: the session's user code (UserCode) and name (UserName) from OUSR;
// and, for the session's company, the user fields and formatted searches that MeldeVel.Infra.BancoDeDados.Linq2Db's *Sl repositories make,
// kept in the company's tables as SAP keeps them:
// - POST UserFieldsMD {Name, Description, TableName, Type, EditSize, DefaultValue, Mandatory, LinkedTable}:
//   handed on to the DI API stand-in's UserFieldsMD.Add: its CUFD row and the column U_<Name> on the
//   table (on that table of each marketing document for a document's table: OPCH, ODPO, ORPC, ...);
// - POST QueryCategories {Name}: an OQCN row, answered with its key (AbsEntry); POST UserQueries
//   {QueryCategory, QueryDescription, Query}: an OUQR row, answered with its key (QueryId);
// - POST FormattedSearches {FormID, ItemID, ColumnID, QueryID}: a CSHS row; PATCH FormattedSearches(n) changes it;
// - POST VendorPayments, IncomingPayments, BankPages, JournalEntries, BillOfExchangeTransactions: the objects that TortaRia.Web.API's jobs post,
//   handed on to the DI API stand-in's objects, which write their rows (ServidorServiceLayer.Lancamentos.cs).
// Anything else answers SAP's error answer (404).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Sap.Data.Hana;

namespace ServiceLayer
{
    public sealed partial class ServidorServiceLayer : IDisposable
    {
        private const string Versao = "1000190";
        private const int MinutosDaSessao = 30;

        private readonly HttpListener _ouvinte = new HttpListener();
        private readonly ConcurrentDictionary<string, string[]> _sessoes = new ConcurrentDictionary<string, string[]>();
        private readonly string _conexao;

        /// <summary>
        /// Starts answering at the given prefix, e.g. "http://127.0.0.1:50000/b1s/v1/", over the database
        /// stand-in that the HANA-form connection string names (the one .ci/pg-start prints).
        /// </summary>
        public ServidorServiceLayer(string prefixo, string conexaoHana)
        {
            _conexao = conexaoHana;
            _ouvinte.Prefixes.Add(prefixo);
            _ouvinte.Start();
            Task.Run(Atender);
        }

        private async Task Atender()
        {
            while (_ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = await _ouvinte.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!_ouvinte.IsListening)
                {
                    return;
                }

                var (status, resposta) = Responder(contexto.Request, contexto.Response);
                var corpo = resposta == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonSerializer.Serialize(resposta));
                contexto.Response.StatusCode = (int)status;
                contexto.Response.ContentType = "application/json; charset=utf-8";
                contexto.Response.ContentLength64 = corpo.Length;
                await contexto.Response.OutputStream.WriteAsync(corpo, 0, corpo.Length).ConfigureAwait(false);
                contexto.Response.Close();
            }
        }

        private (HttpStatusCode, object) Responder(HttpListenerRequest pedido, HttpListenerResponse resposta)
        {
            var recurso = pedido.Url.AbsolutePath.TrimEnd('/');
            recurso = recurso.Substring(recurso.LastIndexOf('/') + 1);
            var chave = recurso.EndsWith(")") ? recurso.Substring(recurso.IndexOf('(') + 1).TrimEnd(')') : null;
            recurso = chave == null ? recurso : recurso.Substring(0, recurso.IndexOf('('));
            var sessaoId = pedido.Cookies["B1SESSION"]?.Value ?? string.Empty;
            try
            {
                switch (pedido.HttpMethod + " " + recurso)
                {
                    case "POST Login":
                        return Entrar(pedido, resposta);
                    case "POST Logout":
                        _sessoes.TryRemove(sessaoId, out _);
                        return (HttpStatusCode.NoContent, null);
                    case "POST UserFieldsMD":
                    case "POST QueryCategories":
                    case "POST UserQueries":
                    case "POST FormattedSearches":
                    case "PATCH FormattedSearches":
                        return _sessoes.TryGetValue(sessaoId, out var sessao)
                            ? Gravar(recurso, chave, pedido, sessao[2])
                            : Erro(HttpStatusCode.Unauthorized, "Invalid session or session already timeout.");
                    case "POST VendorPayments":
                    case "POST IncomingPayments":
                    case "POST BankPages":
                    case "POST JournalEntries":
                    case "POST BillOfExchangeTransactions":
                        return _sessoes.TryGetValue(sessaoId, out var daSessao)
                            ? Lancar(recurso, pedido, daSessao[2])
                            : Erro(HttpStatusCode.Unauthorized, "Invalid session or session already timeout.");
                    case "POST UsersService_GetCurrentUser":
                        return _sessoes.TryGetValue(sessaoId, out var usuario)
                            ? (HttpStatusCode.OK, new { UserCode = usuario[0], UserName = usuario[1] })
                            : Erro(HttpStatusCode.Unauthorized, "Invalid session or session already timeout.");
                    default:
                        return Erro(HttpStatusCode.NotFound, $"Resource not found: {pedido.HttpMethod} {recurso}");
                }
            }
            catch (Exception erro)
            {
                return Erro(HttpStatusCode.BadRequest, erro.Message);
            }
        }

        private (HttpStatusCode, object) Entrar(HttpListenerRequest pedido, HttpListenerResponse resposta)
        {
            string empresa, nome;
            using (var leitor = new System.IO.StreamReader(pedido.InputStream, Encoding.UTF8))
            using (var corpo = JsonDocument.Parse(leitor.ReadToEnd()))
            {
                empresa = corpo.RootElement.GetProperty("CompanyDB").GetString();
                nome = corpo.RootElement.GetProperty("UserName").GetString();
            }

            var usuario = ObterUsuario(empresa, nome);
            if (usuario == null)
                return Erro(HttpStatusCode.Unauthorized, $"Login failed: no user [{nome}] in company database [{empresa}].");

            var sessaoId = Guid.NewGuid().ToString();
            _sessoes[sessaoId] = new[] { usuario[0], usuario[1], empresa };
            resposta.Cookies.Add(new Cookie("B1SESSION", sessaoId));
            return (HttpStatusCode.OK, new { SessionId = sessaoId, Version = Versao, SessionTimeout = MinutosDaSessao });
        }

        /// <summary>
        /// USER_CODE and U_NAME of the company's OUSR row that signs in with that name; null when the
        /// company database is no schema of the database stand-in or its OUSR has no such user.
        /// </summary>
        private string[] ObterUsuario(string empresa, string nome)
        {
            using (var conexao = new HanaConnection(_conexao))
            {
                conexao.Open();
                using (var comando = conexao.CreateCommand())
                {
                    comando.CommandText = "SELECT COUNT(*) FROM SCHEMAS WHERE SCHEMA_NAME = ?";
                    comando.Parameters.Add(new HanaParameter { Value = empresa ?? string.Empty });
                    if (Convert.ToInt32(comando.ExecuteScalar()) == 0)
                        return null;
                }

                conexao.ChangeDatabase(empresa);
                using (var comando = conexao.CreateCommand())
                {
                    var coluna = (nome ?? string.Empty).Contains("\\") ? "U_NAME" : "USER_CODE";
                    comando.CommandText = $"SELECT \"USER_CODE\", \"U_NAME\" FROM \"OUSR\" WHERE \"{coluna}\" = ?";
                    comando.Parameters.Add(new HanaParameter { Value = nome ?? string.Empty });
                    using (var leitor = comando.ExecuteReader())
                        return leitor.Read() ? new[] { leitor.GetString(0), leitor.IsDBNull(1) ? null : leitor.GetString(1) } : null;
                }
            }
        }

        /// <summary>
        /// Makes a user field, or writes a formatted search into the company's tables in one transaction.
        /// </summary>
        private (HttpStatusCode, object) Gravar(string recurso, string chave, HttpListenerRequest pedido, string empresa)
        {
            var texto = Valor(Corpo(pedido));
            int Numero(string nome) => int.TryParse(texto(nome), out var valor) ? valor : 0;
            if (recurso == "UserFieldsMD")
                return CriarCampo(empresa, texto);

            using (var banco = new Tabelas(_conexao, empresa))
            {
                object resposta;
                switch (pedido.HttpMethod + " " + recurso)
                {
                    case "POST QueryCategories":
                        var categoria = banco.Proximo("OQCN", "CategoryId");
                        banco.Executar("INSERT INTO \"OQCN\" (\"CategoryId\", \"CatName\") VALUES (?, ?)", categoria, texto("Name"));
                        resposta = new { AbsEntry = categoria, Name = texto("Name") };
                        break;
                    case "POST UserQueries":
                        var consulta = banco.Proximo("OUQR", "IntrnalKey");
                        banco.Executar("INSERT INTO \"OUQR\" (\"IntrnalKey\", \"QCategory\", \"QName\", \"QString\") VALUES (?, ?, ?, ?)",
                            consulta, Numero("QueryCategory"), texto("QueryDescription"), texto("Query"));
                        resposta = new { QueryId = consulta, QueryCategory = Numero("QueryCategory") };
                        break;
                    case "POST FormattedSearches":
                        var indice = banco.Proximo("CSHS", "IndexID");
                        banco.Executar("INSERT INTO \"CSHS\" (\"IndexID\", \"FormID\", \"ItemID\", \"ColID\", \"QueryId\") VALUES (?, ?, ?, ?, ?)",
                            indice, texto("FormID"), texto("ItemID"), Numero("ColumnID"), Numero("QueryID"));
                        resposta = new { Index = indice };
                        break;
                    default:
                        if (Convert.ToInt32(banco.Executar("SELECT COUNT(*) FROM \"CSHS\" WHERE \"IndexID\" = ?", int.Parse(chave ?? "0"))) == 0)
                            return Erro(HttpStatusCode.NotFound, $"No matching records found: FormattedSearches({chave})");
                        banco.Executar("UPDATE \"CSHS\" SET \"FormID\" = ?, \"ItemID\" = ?, \"ColID\" = ?, \"QueryId\" = ? WHERE \"IndexID\" = ?",
                            texto("FormID"), texto("ItemID"), Numero("ColumnID"), Numero("QueryID"), int.Parse(chave));
                        banco.Confirmar();
                        return (HttpStatusCode.NoContent, null);
                }
                banco.Confirmar();
                return (HttpStatusCode.Created, resposta);
            }
        }

        /// <summary>
        /// A session of the DI API stand-in of its own, connected to the company.
        /// </summary>
        private SAPbobsCOM.Company Conectar(string empresa)
        {
            var partes = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = _conexao };
            var company = new SAPbobsCOM.Company { Server = (string)partes["SERVERNODE"], DbUserName = (string)partes["UID"], DbPassword = (string)partes["PWD"], CompanyDB = empresa, UserName = "ServiceLayer" };
            company.Connect();
            return company;
        }

        /// <summary>
        /// A user field is made by the DI API stand-in.
        /// </summary>
        private (HttpStatusCode, object) CriarCampo(string empresa, Func<string, string> texto)
        {
            var company = Conectar(empresa);
            var campo = (SAPbobsCOM.UserFieldsMD)company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
            campo.TableName = texto("TableName");
            campo.Name = texto("Name");
            campo.Description = texto("Description");
            campo.Type = (SAPbobsCOM.BoFieldTypes)Enum.Parse(typeof(SAPbobsCOM.BoFieldTypes), texto("Type") ?? "db_Alpha");
            campo.EditSize = int.TryParse(texto("EditSize"), out var tamanho) ? tamanho : 0;
            campo.DefaultValue = texto("DefaultValue");
            campo.Mandatory = texto("Mandatory") == "tYES" ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;
            campo.LinkedTable = texto("LinkedTable");
            return campo.Add() == 0
                ? (HttpStatusCode.Created, new { TableName = campo.TableName, Name = campo.Name })
                : Erro(HttpStatusCode.BadRequest, company.GetLastErrorDescription());
        }

        // The request's JSON body, by property.
        private static Dictionary<string, JsonElement> Corpo(HttpListenerRequest pedido)
        {
            using (var leitor = new System.IO.StreamReader(pedido.InputStream, Encoding.UTF8))
                return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(leitor.ReadToEnd());
        }

        private static Func<string, string> Valor(Dictionary<string, JsonElement> corpo) =>
            nome => corpo.TryGetValue(nome, out var valor) && valor.ValueKind != JsonValueKind.Null ? valor.ToString() : null;

        // SAP's error answer; its code here is the HTTP status.
        private static (HttpStatusCode, object) Erro(HttpStatusCode status, string mensagem) =>
            (status, new { error = new { code = (int)status, message = new { lang = "en-us", value = mensagem } } });

        public void Dispose()
        {
            _ouvinte.Stop();
            _ouvinte.Close();
        }

        /// <summary>
        /// The company's tables in the post's transaction, on a connection of its own; what Confirmar
        /// does not commit is rolled back.
        /// </summary>
        private sealed class Tabelas : IDisposable
        {
            private readonly HanaConnection _conexao;
            private readonly HanaTransaction _transacao;

            public Tabelas(string conexao, string empresa)
            {
                _conexao = new HanaConnection(conexao);
                try
                {
                    _conexao.Open();
                    _conexao.ChangeDatabase(empresa);
                    _transacao = _conexao.BeginTransaction();
                }
                catch
                {
                    _conexao.Dispose();
                    throw;
                }
            }

            public void Confirmar() => _transacao.Commit();

            public void Dispose()
            {
                _transacao.Dispose();
                _conexao.Dispose();
            }

            public object Executar(string sql, params object[] valores)
            {
                using (var comando = _conexao.CreateCommand())
                {
                    comando.Transaction = _transacao;
                    comando.CommandText = sql;
                    foreach (var valor in valores)
                        comando.Parameters.Add(new HanaParameter { Value = valor ?? DBNull.Value });
                    return comando.ExecuteScalar();
                }
            }

            public int Proximo(string tabela, string coluna) =>
                Convert.ToInt32(Executar($"SELECT IFNULL(MAX(\"{coluna}\"), 0) FROM \"{tabela}\"")) + 1;
        }
    }
}
