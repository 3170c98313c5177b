/*
 * Keeps SAP user-field and user-table metadata in step with what the application needs: reads go
 * through the linq2db repository base against a company database, and writes go as JSON posts to
 * the Service Layer endpoints UserFieldsMD and UserTablesMD. Existence checks (ExisteCampo,
 * ExisteTabelaDeUsuario) run before each write, so repeated calls skip fields or tables already
 * present. The connected SAP company is the fallback database wherever no EmpresaLocal database is
 * given.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario
{
    public class TodosOsCamposDeUsuariosDoSapSl : Repositorio<CampoDeUsuarioDoSap>, ITodosOsCamposDeUsuariosDoSap
    {
        /// <summary>
        /// Fallback database when EmpresaLocal or its BancoDeDados is null, and the only company
        /// the public Incluir checks against.
        /// </summary>
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        /// <summary>
        /// Supplies the Service Layer client used for every write in this class.
        /// </summary>
        private readonly IServiceLayerApi _serviceLayerApi;

        public TodosOsCamposDeUsuariosDoSapSl(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, IServiceLayerApi serviceLayerApi, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;

            _serviceLayerApi = serviceLayerApi;
        }

        /// <summary>
        /// Adds no fluent mapping rules of its own for CampoDeUsuarioDoSap.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {

        }

        /// <summary>
        /// With no table names, returns every field row of the company database; otherwise only
        /// rows whose TableID is one of the given names, e.g. tabelas ["A","B"] excludes a row with
        /// TableID "C".
        /// </summary>
        public List<CampoDeUsuarioDoSap> ObterTodos(IEmpresaLogada empresa, params string[] tabelas)
        {
            if (!tabelas.Any()) return base.ObterTodos(empresa.CompanyDb).ToList();

            return ObterPor(empresa.CompanyDb, (c) => tabelas.Contains(c.TableID));
        }

        /// <summary>
        /// Removes one leading "U_" and compares aliases upper-cased on both sides, so "U_Status"
        /// matches a stored "STATUS"; the table name is compared as given.
        /// </summary>
        public bool ExisteCampo(IEmpresaLogada empresa, string tabela, string nomeDoCampo)
        {
            var campoSemPrefixo = nomeDoCampo.StartsWith("U_") ? nomeDoCampo[2..] : nomeDoCampo;
            return ExecutarComBancoETabela(empresa.CompanyDb, (db, tab) =>
            {
                var contem = tab.Count(x => x.TableID.Equals(tabela) && x.AliasID.ToUpper() == campoSemPrefixo.ToUpper()) > 0;
                return contem;
            });
        }

        /// <summary>
        /// Same as ExisteCampo but compares the alias without upper-casing, so "U_Status" and a
        /// stored "STATUS" are not treated as equal by this code.
        /// </summary>
        public bool ExisteCampoIgual(IEmpresaLogada empresa, string tabela, string nomeDoCampo)
        {
            var campoSemPrefixo = nomeDoCampo.StartsWith("U_") ? nomeDoCampo[2..] : nomeDoCampo;
            return ExecutarComBancoETabela(empresa.CompanyDb, (db, tab) =>
            {
                var contem = tab.Count(x => x.TableID.Equals(tabela) && x.AliasID == campoSemPrefixo) > 0;
                return contem;
            });
        }

        public bool ExisteCampos(IEmpresaLocal empresaLocal, CampoDeUsuarioDoSap camposDeUsuarioDoSap)
        {
            // An EmpresaLocal with a null BancoDeDados also falls back to the connected company.
            var database = empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb;
            return ExecutarComBancoETabela<bool>(database, (db, tab) =>
            {
                // Here the stored alias must equal the given AliasID without its "U_" prefix.
                // For example, "Status" does not match a stored "Stat".
                var aliasSemPrefixo = camposDeUsuarioDoSap.AliasID.StartsWith("U_") ? camposDeUsuarioDoSap.AliasID[2..] : camposDeUsuarioDoSap.AliasID;
                // User tables are stored with a leading "@", so TabelaDeUsuario fields are looked
                // up as "@" plus TableID.
                var contem = db.GetTable<CampoDeUsuarioDoSap>().Any(x => x.TableID.Equals(camposDeUsuarioDoSap.TabelaDeUsuario ? $"@{camposDeUsuarioDoSap.TableID}" : camposDeUsuarioDoSap.TableID) && x.AliasID == aliasSemPrefixo);
                return contem;
            });
        }

        /// <summary>
        /// Skips each field that ExisteCampo already finds, so re-running with the same fields
        /// posts nothing new; fields are checked and posted one at a time in array order.
        /// </summary>
        public void Incluir(EmpresaLocal? empresaLocal = null, params CampoDeUsuarioDoSap[] camposDeUsuarioDoSap)
        {
            foreach (var camposDeUsuario in camposDeUsuarioDoSap)
            {
                // The existence check needs the "@" form for user tables, while the JSON sent
                // later uses TableID unchanged.
                var tabela = camposDeUsuario.TabelaDeUsuario ? $"@{camposDeUsuario.TableID}" : camposDeUsuario.TableID;
                if (!ExisteCampo(_empresaDoSapConectada, tabela, camposDeUsuario.AliasID))
                    Incluir(camposDeUsuario);
            }

        }

        /// <summary>
        /// Returns without posting when the table already exists, so calling it repeatedly with the
        /// same name is harmless; otherwise creates a table of type bott_NoObject.
        /// </summary>
        public void CriarTabelaUsuario(string nomeDaTabela, string descricaoDaTabela, EmpresaLocal? empresaLocal = null)
        {
            if (ExisteTabelaDeUsuario(nomeDaTabela, empresaLocal)) return;

            var jsonDeTabelaDeUsuario = new SimpleJson.JsonObject();
            jsonDeTabelaDeUsuario.AddNew("TableName", nomeDaTabela);
            jsonDeTabelaDeUsuario.AddNew("TableDescription", descricaoDaTabela);
            jsonDeTabelaDeUsuario.AddNew("TableType", "bott_NoObject");

            var serviceLayer = _serviceLayerApi.ObterServiceLayer();

            var requestTabelaDeUsuario = serviceLayer.Request("UserTablesMD");
            // The post goes through Await before the method returns.
            requestTabelaDeUsuario.PostAsync(jsonDeTabelaDeUsuario).Await();
        }

        public bool ExisteTabelaDeUsuario(string nomeDaTabela, EmpresaLocal? empresaLocal = null)
        {
            var nomeTabelaSemPrefixo = nomeDaTabela.StartsWith("@") ? nomeDaTabela[1..] : nomeDaTabela; ;
            var database = empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb;
            return ExecutarComBancoETabela(database, (db, tab) =>
            {
                // Reads only TableName from OUTB into the private Tabela shape, then filters the
                // returned rows by name.
                var tabelasQuePossuiDeUsuario = db.Query<Tabela>($"SELECT \"TableName\" FROM OUTB").Where(b => b.TableName.ToUpper() == nomeTabelaSemPrefixo.ToUpper()).ToList();
                return tabelasQuePossuiDeUsuario.Count > 0;
            });
        }

        /// <summary>
        /// Builds the field JSON first and then adds valid values to that same object before
        /// posting it to UserFieldsMD.
        /// </summary>
        private void Incluir(CampoDeUsuarioDoSap campoDeUsuario)
        {

            var campoUsuarioJson = PreencherCamposDeUsuarioJson(campoDeUsuario);
            PreencherValoresValidosJson(campoDeUsuario, campoUsuarioJson);

            var serviceLayer = _serviceLayerApi.ObterServiceLayer();

            var requestCampoDeUsuario = serviceLayer.Request("UserFieldsMD");
            requestCampoDeUsuario.PostAsync(campoUsuarioJson).Await();
        }

        /// <summary>
        /// Mandatory is always sent as "tNO"; each optional key is sent only when its value is set,
        /// so an empty LinkedTo, a SubType of 0, or an EditSize of null or 0 leaves that key out of
        /// the request.
        /// </summary>
        private SimpleJson.JsonObject PreencherCamposDeUsuarioJson(CampoDeUsuarioDoSap campoDeUsuario)
        {
            var campoUsuarioJson = new SimpleJson.JsonObject();
            campoUsuarioJson.AddNew("Name", campoDeUsuario.AliasID);
            campoUsuarioJson.AddNew("Description", campoDeUsuario.Descr);
            campoUsuarioJson.AddNew("TableName", campoDeUsuario.TableID);
            campoUsuarioJson.AddNew("Type", ObterTipo(campoDeUsuario.Type));
            campoUsuarioJson.AddNew("Mandatory", "tNO");

            if (!string.IsNullOrWhiteSpace(campoDeUsuario.LinkedTo))
                campoUsuarioJson.AddNew("LinkedTable", campoDeUsuario.LinkedTo);
            if (!string.IsNullOrWhiteSpace(campoDeUsuario.ValorPadrao))
                campoUsuarioJson.AddNew("DefaultValue", campoDeUsuario.ValorPadrao);
            if (campoDeUsuario.SubType != 0)
                campoUsuarioJson.AddNew("SubType", ObterSubTipo(campoDeUsuario.SubType));
            if (campoDeUsuario.EditSize != null && campoDeUsuario.EditSize != 0)
                campoUsuarioJson.AddNew("EditSize", (int)campoDeUsuario.EditSize);
            if (campoDeUsuario.LinkedSystemObject > 0)
                campoUsuarioJson.AddNew("LinkedSystemObject", campoDeUsuario.LinkedSystemObject);

            return campoUsuarioJson;
        }

        /// <summary>
        /// Each dictionary entry becomes one object with Key as "Value" and Value as "Description";
        /// a null or empty ValoresValidos adds no ValidValuesMD key at all.
        /// </summary>
        private static void PreencherValoresValidosJson(CampoDeUsuarioDoSap campoDeUsuario, SimpleJson.JsonObject campoUsuarioJson)
        {
            var validValuesMDArray = new SimpleJson.JsonArray();

            if (campoDeUsuario.ValoresValidos != null)
            {
                foreach (var validValue in campoDeUsuario.ValoresValidos)
                {
                    var validValue1 = new SimpleJson.JsonObject();

                    validValue1.AddNew("Value", validValue.Key);
                    validValue1.AddNew("Description", validValue.Value);
                    validValuesMDArray.Add(validValue1);
                }
            }

            if (validValuesMDArray.Any())
                campoUsuarioJson.Add("ValidValuesMD", validValuesMDArray);
        }

        /// <summary>
        /// Maps each listed subtype to its own name; any other value, e.g. a subtype not in the
        /// switch, becomes "st_None".
        /// </summary>
        private string ObterSubTipo(SubTiposDeCamposDoSap subTipo)
        {
            return subTipo switch
            {
                SubTiposDeCamposDoSap.st_Address => "st_Address",
                SubTiposDeCamposDoSap.st_Image => "st_Image",
                SubTiposDeCamposDoSap.st_Link => "st_Link",
                SubTiposDeCamposDoSap.st_Measurement => "st_Measurement",
                SubTiposDeCamposDoSap.st_Percentage => "st_Percentage",
                SubTiposDeCamposDoSap.st_Phone => "st_Phone",
                SubTiposDeCamposDoSap.st_Price => "st_Price",
                SubTiposDeCamposDoSap.st_Quantity => "st_Quantity",
                SubTiposDeCamposDoSap.st_Rate => "st_Rate",
                SubTiposDeCamposDoSap.st_Sum => "st_Sum",
                SubTiposDeCamposDoSap.st_Time => "st_Time",
                _ => "st_None"
            };
        }

        /// <summary>
        /// Listed types map to their own names, and any other value falls back to "db_Alpha".
        /// </summary>
        private string ObterTipo(TiposDeCamposDoSap tipoCampo)
        {
            return tipoCampo switch
            {
                TiposDeCamposDoSap.db_Alpha => "db_Alpha",
                TiposDeCamposDoSap.db_Date => "db_Date",
                TiposDeCamposDoSap.db_Float => "db_Float",
                TiposDeCamposDoSap.db_Memo => "db_Memo",
                TiposDeCamposDoSap.db_Numeric => "db_Numeric",
                _ => "db_Alpha"
            };
        }

        /// <summary>
        /// Row shape for the raw OUTB query; only TableName is read.
        /// </summary>
        private class Tabela
        {
            public string TableName { get; set; }
        }
    }
}
