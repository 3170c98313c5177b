using System;
using System.Collections.Generic;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using MeldeVel.Infra.Tipos.Extensoes;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// DI API helpers for the SBO migrations and the repositories that query SAP through a
    /// Recordset.
    /// </summary>
    public static class ExtensionsForIMigrationInfoSbo
    {
        public static UserFieldsMD GetUserFieldMd(this ICompany company) =>
            (UserFieldsMD)company.GetBusinessObject(BoObjectTypes.oUserFields);

        public static UserTablesMD GetUserTableMd(this ICompany company) =>
            (UserTablesMD)company.GetBusinessObject(BoObjectTypes.oUserTables);

        public static void ThrowExceptionForLastError(this ICompany company, string contexto) =>
            throw new Exception(company.ObterUltimaMensagem(contexto));

        public static void ReleaseCom(this object objeto) => DiApiExtentions.ReleaseCom(objeto);

        /// <summary>
        /// The first column of the first row, or the type's default when the query returns no row.
        /// </summary>
        public static T SqlExecuteScalar<T>(this ICompany company, string query)
        {
            var recordset = (Recordset)company.GetBusinessObject(BoObjectTypes.BoRecordset);
            try
            {
                recordset.DoQuery(query);
                return recordset.EoF ? default : recordset.Fields.Item(0).Value.To<T>();
            }
            finally
            {
                recordset.ReleaseCom();
            }
        }

        /// <summary>
        /// One T a row; each column goes to the property of the same name, and empty values leave
        /// the property at its default.
        /// </summary>
        public static List<T> SqlExecute<T>(this ICompany company, string query) where T : new()
        {
            var recordset = (Recordset)company.GetBusinessObject(BoObjectTypes.BoRecordset);
            try
            {
                recordset.DoQuery(query);
                var linhas = new List<T>();
                while (!recordset.EoF)
                {
                    var linha = new T();
                    for (var i = 0; i < recordset.Fields.Count; i++)
                    {
                        var campo = recordset.Fields.Item(i);
                        var propriedade = typeof(T).GetProperty(campo.Name);
                        if (propriedade == null || string.IsNullOrWhiteSpace(campo.Value?.ToString())) continue;
                        var tipo = Nullable.GetUnderlyingType(propriedade.PropertyType) ?? propriedade.PropertyType;
                        propriedade.SetValue(linha, tipo.IsEnum
                            ? Enum.ToObject(tipo, Convert.ToInt32(campo.Value))
                            : Convert.ChangeType(campo.Value, tipo));
                    }
                    linhas.Add(linha);
                    recordset.MoveNext();
                }
                return linhas;
            }
            finally
            {
                recordset.ReleaseCom();
            }
        }
    }
}
