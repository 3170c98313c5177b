/*
 * Checks for, creates and removes SAP user tables through the user-table metadata object of the
 * logged-in company. Each method asks the company for a fresh metadata object, uses it for one
 * lookup or change and releases it in a finally block, so the COM object is freed even when the DI
 * API call throws. Table names may arrive with or without the leading '@'. It is trimmed before
 * the name reaches the DI API, while the error messages keep the name as it was given.
 */
using MeldeVel.Dominio.Integridade;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// Creates and removes SAP user tables through the DI API of the logged-in company.
    /// </summary>
    public class UserTableRepository : ITableUserRepository
    {
        private readonly ISboCompany<ICompany> _sboCompany;

        public UserTableRepository(ISboCompany<ICompany> sboCompany)
        {
            _sboCompany = sboCompany;
        }

        public bool TableExists(string tableName)
        {
            var tabela = _sboCompany.EmpresaSboLogada.GetUserTableMd();
            try
            {
                return tabela.GetByKey(tableName.TrimStart('@'));
            }
            finally
            {
                tabela.ReleaseCom();
            }
        }

        public void AddTable(UserTable userField)
        {
            if (TableExists(userField.TableName)) return;

            var company = _sboCompany.EmpresaSboLogada;
            var tabela = company.GetUserTableMd();
            try
            {
                tabela.TableName = userField.TableName.TrimStart('@');
                tabela.TableDescription = userField.TableDescription;
                if (tabela.Add() != 0)
                    company.ThrowExceptionForLastError($"Erro ao criar a tabela de usuário [{userField.TableName}]");
            }
            finally
            {
                tabela.ReleaseCom();
            }
        }

        public void DeleteTable(string tableName)
        {
            var company = _sboCompany.EmpresaSboLogada;
            var tabela = company.GetUserTableMd();
            try
            {
                // GetByKey and Remove short-circuit, so a table that GetByKey cannot find is
                // skipped and deleting an absent table raises nothing; only a nonzero result from
                // Remove is reported as an error.
                if (tabela.GetByKey(tableName.TrimStart('@')) && tabela.Remove() != 0)
                    company.ThrowExceptionForLastError($"Erro ao remover a tabela de usuário [{tableName}]");
            }
            finally
            {
                tabela.ReleaseCom();
            }
        }
    }
}
