/*
 * Add, Update and Delete each first look up the field's numeric id with a SQL query on the company
 * database, then act through a UserFieldsMD object obtained from the logged-in company. Add does
 * nothing when the field exists, and Update and Delete do nothing when it doesn't, so repeated
 * calls are harmless. Add and Update share Gravar, which copies the UserField definition onto the
 * metadata object and runs the given write. Any nonzero result code becomes an exception through
 * ThrowExceptionForLastError, and the COM object is released in a finally block.
 */
using System.Linq;
using LinqToDB.Data;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// Creates, changes and removes SAP user fields through the DI API of the logged-in company; the
    /// field's id is read from CUFD.
    /// </summary>
    public class UserFieldRepository : IUserFieldRepository
    {
        private readonly ISboCompany<ICompany> _sboCompany;
        private readonly IDataConnectionFactory _dataConnectionFactory;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        public UserFieldRepository(ISboCompany<ICompany> sboCompany, IDataConnectionFactory dataConnectionFactory, IEmpresaDoSapConectada empresaDoSapConectada)
        {
            _sboCompany = sboCompany;
            _dataConnectionFactory = dataConnectionFactory;
            _empresaDoSapConectada = empresaDoSapConectada;
        }

        /// <summary>
        /// This runs one lookup query per call, and the field exists when that query returns an id.
        /// </summary>
        public bool ColumnExists(string tableName, string userFieldName) => ObterIdDoCampo(tableName, userFieldName) != null;

        public void Add(UserField userField)
        {
            // An existing field is left untouched, so Add never changes its definition.
            if (ColumnExists(userField.SboTableName, userField.FieldName)) return;

            // A null id tells Gravar not to load anything first, so the blank metadata object is
            // filled in and inserted.
            Gravar(userField, null, campo => campo.Add());
        }

        public void Update(UserField userField)
        {
            var idDoCampo = ObterIdDoCampo(userField.SboTableName, userField.FieldName);
            // A missing field is not created here; Update simply returns.
            if (idDoCampo == null) return;

            // Passing the id makes Gravar load the current field with GetByKey before overwriting
            // its properties.
            Gravar(userField, idDoCampo, campo => campo.Update());
        }

        public void Delete(UserField userField)
        {
            var idDoCampo = ObterIdDoCampo(userField.SboTableName, userField.FieldName);
            if (idDoCampo == null) return;

            var company = _sboCompany.EmpresaSboLogada;
            var campo = company.GetUserFieldMd();
            try
            {
                // The condition short-circuits, so Remove is never attempted when GetByKey fails.
                // A failed lookup and a nonzero Remove code both raise.
                if (!campo.GetByKey(userField.SboTableName, idDoCampo.Value) || campo.Remove() != 0)
                    company.ThrowExceptionForLastError($"Erro ao remover o campo de usuário [{userField.SboTableName}:{userField.FieldName}]");
            }
            finally
            {
                // Releasing the COM object in finally frees it even when an exception was thrown.
                campo.ReleaseCom();
            }
        }

        /// <summary>
        /// The gravar delegate returns the DI result code, where 0 means success and anything else
        /// raises.
        /// </summary>
        private void Gravar(UserField userField, int? idDoCampo, System.Func<UserFieldsMD, int> gravar)
        {
            var company = _sboCompany.EmpresaSboLogada;
            var campo = company.GetUserFieldMd();
            try
            {
                // This load happens only for Update. Without it, Update would act on an empty
                // object.
                if (idDoCampo != null && !campo.GetByKey(userField.SboTableName, idDoCampo.Value))
                    company.ThrowExceptionForLastError($"Campo de usuário [{userField.SboTableName}:{userField.FieldName}] não encontrado");

                campo.TableName = userField.SboTableName;
                campo.Name = userField.FieldName;
                campo.Description = userField.FieldDescription;
                campo.Type = userField.Type;
                campo.SubType = userField.SubType;
                campo.Mandatory = userField.Mandatory;
                // A size of 0 or less leaves the EditSize already on the object.
                if (userField.EditSize > 0) campo.EditSize = userField.EditSize;
                // A null DefaultValue keeps the object's current default rather than clearing it.
                if (userField.DefaultValue != null) campo.DefaultValue = userField.DefaultValue;
                // Valid values are filled in before the write call, so they are saved by the same
                // Add or Update.
                PreencherValoresValidos(campo.ValidValues, userField);

                if (gravar(campo) != 0)
                    company.ThrowExceptionForLastError($"Erro ao gravar o campo de usuário [{userField.SboTableName}:{userField.FieldName}]");
            }
            finally
            {
                campo.ReleaseCom();
            }
        }

        /// <summary>
        /// The collection starts with one empty line: the first value fills it and each other value
        /// is added after it; values the field already has only get their description.
        /// </summary>
        private static void PreencherValoresValidos(ValidValuesMD valoresValidos, UserField userField)
        {
            // A null list leaves the valid values alone, and an empty list also changes nothing.
            if (userField.ValidValues == null) return;

            var existentes = new System.Collections.Generic.Dictionary<string, int>();
            // This maps each non-blank value to its line. Blank lines are ignored, and for a
            // duplicated value the last line wins.
            for (var linha = 0; linha < valoresValidos.Count; linha++)
            {
                valoresValidos.SetCurrentLine(linha);
                if (!string.IsNullOrEmpty(valoresValidos.Value)) existentes[valoresValidos.Value] = linha;
            }

            var linhaVazia = existentes.Count == 0;
            // Values already stored but missing from the new list are kept, because nothing is
            // removed here.
            foreach (var valorValido in userField.ValidValues)
            {
                if (existentes.TryGetValue(valorValido.Key, out var linhaExistente))
                {
                    valoresValidos.SetCurrentLine(linhaExistente);
                }
                else
                {
                    if (!linhaVazia) valoresValidos.Add();
                    linhaVazia = false;
                    valoresValidos.Value = valorValido.Key;
                }
                // The description goes onto whichever line is current, whether that line was
                // existing or new.
                valoresValidos.Description = valorValido.Value;
            }
        }

        private int? ObterIdDoCampo(string tableName, string userFieldName)
        {
            // A new connection to the connected company's database is opened for every lookup and
            // disposed when the method returns.
            using var db = _dataConnectionFactory.Crie(_empresaDoSapConectada.CompanyDb);
            // The parameter prefix depends on the provider, using ":" when the provider name
            // contains SapHana and "@" otherwise.
            var parametro = db.DataProvider.Name.Contains("SapHana") ? ":" : "@";
            var ids = db.Query<int>(
                $"SELECT \"FieldID\" FROM \"CUFD\" WHERE \"TableID\" = {parametro}tabela AND \"AliasID\" = {parametro}campo",
                new DataParameter("tabela", tableName),
                new DataParameter("campo", userFieldName.StartsWith("U_") ? userFieldName.Substring(2) : userFieldName));
            // Casting to int? makes FirstOrDefault return null when there is no row, instead of 0,
            // which could be a real FieldID.
            return ids.Cast<int?>().FirstOrDefault();
        }
    }
}
