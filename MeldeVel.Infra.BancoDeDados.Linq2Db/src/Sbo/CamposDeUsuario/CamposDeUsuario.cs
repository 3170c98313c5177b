/*
 * Loads user-defined field values onto already loaded records and manages SAP user field and user
 * table definitions. The extension class builds one SQL query that selects the key columns and
 * user fields for all given records, then matches each returned row back to a record by its key
 * values and writes the field values onto it. The repository class checks whether user fields or
 * user tables exist by querying the company database, and creates missing ones through the SAP DI
 * API objects inside a transaction from the injected control.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SAPbobsCOM;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;

public static class ExtencoesParaCampoDeUsuario
{
    /// <summary>
    /// Set by every call to SqlParaCampoDeUsuario and read later by ObterValordAPropriedade, so
    /// that lookup depends on the template from the most recent call.
    /// </summary>
    private static ITodasAsTemplateDeString _templateDeString;

    public static List<T> ComCamposDeUsuarios<T>(this List<T> registros, LinqToDB.Data.DataConnection db,
        string[] camposChave,
        string[] camposDeUsuarios,
        ITodasAsTemplateDeString templateDeString,
        string tableName = default)
        where T : IComCampoDeUsuario =>
        SqlParaCampoDeUsuario<T>(registros, db, camposChave, camposDeUsuarios, templateDeString, tableName);

    private static string QuotedObject(string objectName) =>$"\"{objectName}\"";

    private static string QuotedValue(object value) => $"'{value?.ToString()?.Replace("'", "''")}'";

    /// <summary>
    /// Returns the input list unchanged when there are no user fields or no records. Otherwise it
    /// returns a new list holding only the records matched by at least one row, in row order, so
    /// records with no row in the table are not in the result.
    /// </summary>
    private static List<T> SqlParaCampoDeUsuario<T>(List<T> registros, LinqToDB.Data.DataConnection db,
        string[] camposChave,
        string[] camposDeUsuarios,
        ITodasAsTemplateDeString templateDeString,
        string tableName = default)
        where T : IComCampoDeUsuario
    {
        _templateDeString = templateDeString ?? throw new ArgumentNullException(nameof(templateDeString));

        var naoTemValoresDosCampos = camposDeUsuarios == null || !camposDeUsuarios.Any();
        var naoTemRegistros = registros == null || !registros.Any();

        if (naoTemValoresDosCampos | naoTemRegistros) return registros;

        var ed = db.MappingSchema.GetEntityDescriptor(typeof(T));

        // With no explicit table name, the quoted name mapped for T is used.
        tableName ??= QuotedObject(ed.Name.Name);

        var campos = string.Join(",", camposChave.Select(QuotedObject));
        var nomeDosCampo = string.Join(",", camposDeUsuarios.Select(QuotedObject));

        // For keys ["DocEntry"] and records whose DocEntry is 1 and 2, this gives "DocEntry" IN
        // ('1', '2'); several keys are joined with AND.
        var clausulaWhere = ObterClausulaWhere(registros, camposChave, ed);

        var sql = $"SELECT {campos}, {nomeDosCampo} FROM {tableName} WHERE {clausulaWhere}";

        // Runs once per row: narrows the records to those whose mapped property, as a string,
        // equals the row's value for every key column.
        var dadosDaTabela = db.Query(x =>
        {
            var resultado = registros;
            foreach (var campoChave in camposChave)
            {
                var valorDoCampo = x[campoChave].ToString();

                resultado = resultado.Where(c =>
                    object.Equals(c.ObterValordAPropriedade(
                    ed.Columns.FirstOrDefault(c => c.ColumnName == campoChave).MemberName
                    ).ToString()
                    , valorDoCampo)
                    ).ToList();
            }

            // Rows that match no loaded record are dropped.
            if (!resultado.Any()) return default;

            foreach (var nomeDoCampoDeUsuario in camposDeUsuarios)
            {
                var valor = x[nomeDoCampoDeUsuario];
                // Only the first matching record receives the values, so a second record with the
                // same keys is not filled by that row.
                resultado.First().AtribirValorDoCampoDeUsuario(nomeDoCampoDeUsuario, valor);
            }

            return resultado.First();
        }, sql).Where(r => r != null).ToList();

        return dadosDaTabela;
    }

    /// <summary>
    /// Each key column name is translated to its mapped member name, because values are read from
    /// record properties and not from columns.
    /// </summary>
    private static string ObterClausulaWhere<T>(List<T> registros,
        IEnumerable<string> nomeDosCampos,
        EntityDescriptor ed)
        where T : IComCampoDeUsuario
    {
        // Every value is quoted with its single quotes doubled, so O'Neil becomes 'O''Neil'.
        string Campo(string nomeDoCampo) =>
            string.Join(", ", registros.Select(c => QuotedValue(c.ObterValordAPropriedade(nomeDoCampo))));

        var colunas = nomeDosCampos.Select(x => QuotedObject(x) + " IN (" +
        Campo(ed.Columns.FirstOrDefault(c => c.ColumnName == x).MemberName)
        + ")");

        return string.Join(" AND ", colunas);
    }

    /// <summary>
    /// Reads a property by name; when none exists, the name is converted by the shared template and
    /// tried again. The result is null when neither name matches.
    /// </summary>
    public static object ObterValordAPropriedade<T>(this T registro, string campo)
        where T : IComCampoDeUsuario
    {
        PropertyInfo prop = registro.GetType().GetProperty(campo);
        if(prop == null)
        {
            var campoSemPrefixoU_ = _templateDeString.ObterTrocarCampoAntigoParaNovo(campo);
            prop = registro.GetType().GetProperty(campoSemPrefixoU_);
        }
        var value = prop?.GetValue(registro);
        return value;
    }
}

public class TodosOsCamposDeUsuariosDoSap
    : Repositorio<CampoDeUsuarioDoSap>, ITodosOsCamposDeUsuariosDoSap
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly IControleDeTransacao _controleDeTransacao;

    public TodosOsCamposDeUsuariosDoSap(IControleDeTransacao controleDeTransacao,
        IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
        _controleDeTransacao = controleDeTransacao;

    }
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {

    }

    /// <summary>
    /// With no table ids given, every field of the company is returned; otherwise only fields whose
    /// TableID is in the list.
    /// </summary>
    public List<CampoDeUsuarioDoSap> ObterTodos(IEmpresaLogada empresa, params string[] tabelas)
    {
        if(!tabelas.Any())
            return base.ObterTodos(empresa.CompanyDb);

        return ObterPor(empresa.CompanyDb, c => tabelas.Contains(c.TableID));
    }

    /// <summary>
    /// A leading U_ is dropped before comparing, so "U_Cod" is looked up as "Cod"; the alias match
    /// ignores case and the table id must match exactly.
    /// </summary>
    public bool ExisteCampo(IEmpresaLogada empresa, string tabela, string nomeDoCampo)
    {
        var campoSemPrefixo = nomeDoCampo.StartsWith("U_") ?
            nomeDoCampo.Substring(2, nomeDoCampo.Length - 2) :
            nomeDoCampo;

        return ExecutarComBancoETabela(empresa.CompanyDb, (db, tab) =>
        {
            var existe = tab.Count(x => x.TableID.Equals(tabela) && x.AliasID.ToUpper() == campoSemPrefixo.ToUpper()) > 0;
            return existe;
        });
    }

    /// <summary>
    /// Same lookup as ExisteCampo, but the alias must match exactly, case included.
    /// </summary>
    public bool ExisteCampoIgual(IEmpresaLogada empresa, string tabela, string nomeDoCampo)
    {
        var campoSemPrefixo = nomeDoCampo.StartsWith("U_") ?
            nomeDoCampo.Substring(2, nomeDoCampo.Length - 2) :
            nomeDoCampo;

        return ExecutarComBancoETabela(empresa.CompanyDb, (db, tab) =>
        {
            var existe = tab.Count(x => x.TableID.Equals(tabela) && x.AliasID == campoSemPrefixo) > 0;
            return existe;
        });
    }

    /// <summary>
    /// Creates each field that is not already present, in one transaction that is completed only
    /// after all of them were added.
    /// </summary>
    private void Incluir(IEmpresaDoSapConectada empresaDoSapConectada, params CampoDeUsuarioDoSap[] campoDeUsuarioDoSap)
    {
        using (var controle = _controleDeTransacao.Crie())
        {
            var _sboCompany = controle.Company<SAPbobsCOM.ICompany>(empresaDoSapConectada, _usuarioConectado);

            foreach (var campo in campoDeUsuarioDoSap)
            {
                // Checked against the field's own TableID, without an @ prefix.
                if (ExisteCampo(empresaDoSapConectada, campo.TableID, campo.AliasID)) continue;

                Incluir(_sboCompany, campo);
            }
            controle.Complete();
        }
    }
    public bool ExisteCampos(IEmpresaLocal empresaLocal, CampoDeUsuarioDoSap camposDeUsuarioDoSap)
    {
        // Without a local company, the connected company's database is searched.
        var bd = empresaLocal?.BancoDeDados
            ?? _empresaDoSapConectada.CompanyDb;

        var aliasDado = camposDeUsuarioDoSap.AliasID;
        var aliasSemPrefixo = aliasDado.StartsWith("U_") ?
            aliasDado.Substring(2, aliasDado.Length - 2) :
            aliasDado;

        return ExecutarComBancoETabela(bd, (db, tab) =>
        {
            // User tables are registered with an @ prefix, so a field of table "ABC" is looked up
            // under "@ABC". The stored alias must equal the given one without its U_ prefix.
            var existeCampo = tab.Any(x =>
                x.TableID == (camposDeUsuarioDoSap.TabelaDeUsuario ?
                        string.Format("@{0}", camposDeUsuarioDoSap.TableID) :
                        camposDeUsuarioDoSap.TableID)
                && x.AliasID == aliasSemPrefixo
                );

            return existeCampo;
        });
    }

    /// <summary>
    /// With no local company the connected one is used; otherwise fields go to the local company's
    /// database.
    /// </summary>
    public void Incluir(EmpresaLocal empresaLocal = default,
         params CampoDeUsuarioDoSap[] camposDeUsuarioDoSap)
    {
        var empresaDoSapConectada = ConverteParaEmpresaDoSapConectada(empresaLocal);
        foreach (var campo in camposDeUsuarioDoSap)
        {
            var tabela = campo.TabelaDeUsuario?
                    "@" + campo.TableID
                    : campo.TableID;
            // The existence check runs against the company the field is created in.
            if (ExisteCampo(empresaDoSapConectada, tabela, campo.AliasID)) continue;

            Incluir(empresaDoSapConectada, campo);
        }
    }

    /// <summary>
    /// Skips creation when the table already exists; on a failed Add the SAP error message is
    /// thrown and Complete is not called.
    /// </summary>
    public void CriarTabelaUsuario(string nomeDaTabela, string descricaoDaTabela, EmpresaLocal empresaLocal = null)
    {
        if (ExisteTabelaDeUsuario(nomeDaTabela, empresaLocal)) return;

        using (var controle = _controleDeTransacao.Crie())
        {
            var audit = controle.Company<SAPbobsCOM.ICompany>(ConverteParaEmpresaDoSapConectada(empresaLocal), _usuarioConectado);

            // Add returns 0 on success; any other value leads to reading the last error.
            var st = (SAPbobsCOM.UserTablesMD)audit.GetBusinessObject(BoObjectTypes.oUserTables);
            st.TableName = nomeDaTabela;
            st.TableDescription = descricaoDaTabela;
            var r = st.Add();
            if (r == 0)
            {
                controle.Complete();
                st.ReleaseCom();
                return;
            }

            audit.GetLastError(out int intErrorCode, out string strErrorMsg);
            throw new Exception(strErrorMsg);
        }
    }

    public bool ExisteTabelaDeUsuario(string nomeDaTabela, EmpresaLocal empresaLocal = null)
    {
        // A leading @ is removed, so "@ABC" and "ABC" check the same table.
        var nomeTabelaSemPrefixo = nomeDaTabela.StartsWith("@") ?
            nomeDaTabela.Substring(1, nomeDaTabela.Length - 1) :
            nomeDaTabela;

        var bd = empresaLocal?.BancoDeDados
            ?? _empresaDoSapConectada.CompanyDb;

        return ExecutarComBancoETabela(bd, (db, tab) =>
        {
            // Every row of OUTB is read and compared after loading, case-insensitively by ToUpper.
            var tabelaDeUsuarios = db.Query<Tabela>(
                    $"SELECT \"TableName\" FROM OUTB")
                .Where(b => b.TableName.ToUpper() == nomeTabelaSemPrefixo.ToUpper())
                .ToList();

            return tabelaDeUsuarios.Count > 0;
        });
    }

    /// <summary>
    /// The connected company is returned as is for null; otherwise Copy() is taken and its
    /// database, branch code and company name are overwritten with the local company's.
    /// </summary>
    private IEmpresaDoSapConectada ConverteParaEmpresaDoSapConectada(EmpresaLocal empresaLocal)
    {
        if (empresaLocal == null) return _empresaDoSapConectada;

        var empresaDto = _empresaDoSapConectada
            .Copy();

        empresaDto.CompanyDb = empresaLocal.BancoDeDados;
        empresaDto.CodigoDaFilial = empresaLocal.CodigoDaFilial;
        empresaDto.NomeDaEmpresa = empresaLocal.NomeDaEmpresa;

        return empresaDto;
    }

    /// <summary>
    /// Fills a UserFieldsMD object from the field definition and adds it. Optional settings are
    /// written only when present: link table, default value, a subtype other than st_None, a
    /// nonzero edit size and a positive linked system object.
    /// </summary>
    private void Incluir(SAPbobsCOM.ICompany sboCompany, CampoDeUsuarioDoSap campoDeUsuario)
    {
        SAPbobsCOM.UserFieldsMD campoUser = default;
        try
        {
            campoUser = (SAPbobsCOM.UserFieldsMD)sboCompany.GetBusinessObject(BoObjectTypes.oUserFields);

            campoUser.TableName = campoDeUsuario.TableID;
            campoUser.Name = campoDeUsuario.AliasID;
            campoUser.Description = campoDeUsuario.Descr;
            campoUser.Type = (BoFieldTypes)campoDeUsuario.Type;
            campoUser.Mandatory = BoYesNoEnum.tNO;

            if (!string.IsNullOrWhiteSpace(campoDeUsuario.LinkedTo))
                campoUser.LinkedTable = campoDeUsuario.LinkedTo;

            if (!string.IsNullOrWhiteSpace(campoDeUsuario.ValorPadrao))
                campoUser.DefaultValue = campoDeUsuario.ValorPadrao;

            if (campoDeUsuario.SubType != SubTiposDeCamposDoSap.st_None)
                campoUser.SubType = (BoFldSubTypes)campoDeUsuario.SubType;

            if (campoDeUsuario.EditSize.HasValue &&
                campoDeUsuario.EditSize.Value != 0)
                campoUser.EditSize = campoDeUsuario.EditSize.Value;

            if (campoDeUsuario.LinkedSystemObject > 0)
                campoUser.LinkedSystemObject = (UDFLinkedSystemObjectTypesEnum)campoDeUsuario.LinkedSystemObject;

            // The valid values object already holds one line, so the first value fills it and each
            // later value first appends a line. For {A: Alpha, B: Beta}, A goes to the first line,
            // Add is called, then B fills the second.
            var addVls = true;
            if (campoDeUsuario.ValoresValidos != null)
            {
                foreach (var valor in campoDeUsuario.ValoresValidos)
                {
                    if (addVls) addVls = false;
                    else campoUser.ValidValues.Add();

                    campoUser.ValidValues.Value = valor.Key;
                    campoUser.ValidValues.Description = valor.Value;
                }
            }
            // A nonzero result throws with the SAP error code, description and the TableID:AliasID
            // pair.
            if (campoUser.Add() != 0)
            {
                throw new Exception($"Erro [{sboCompany.GetLastErrorCode()} - {sboCompany.GetLastErrorDescription()}], ao criar o Campo de Usuário [{campoDeUsuario.TableID}:{campoDeUsuario.AliasID}]");
            }
        }
        finally
        {
            // The COM object is released whether Add succeeds or throws.
            campoUser.ReleaseCom();
        }
    }

    /// <summary>
    /// Holds one row of the OUTB query in ExisteTabelaDeUsuario.
    /// </summary>
    private class Tabela
    {
        public string TableName { get; set; }
    }
}
