using System;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.UI.Sbo
{
    /// <summary>
    /// The DI API company of the SAP client session the add-on runs in: connected on first use
    /// with the session's server, database and user and the database login of the client's
    /// connection, kept until Invalidate drops it.
    /// </summary>
    public class SboCompanyByApplication : ISboCompany<SAPbobsCOM.ICompany>
    {
        private SAPbobsCOM.ICompany _empresaSboLogada;

        public SAPbobsCOM.ICompany EmpresaSboLogada => _empresaSboLogada ?? (_empresaSboLogada = Conectar());

        public void Invalidate()
        {
            if (_empresaSboLogada?.Connected == true)
                _empresaSboLogada.Disconnect();
            _empresaSboLogada = null;
        }

        private static SAPbobsCOM.ICompany Conectar()
        {
            var sessao = Nampula.UI.Application.GetInstance().Company;
            var conexao = Nampula.DI.Connection.Instance.ConnectionParameter;
            var company = new SAPbobsCOM.Company
            {
                Server = sessao.ServerName,
                CompanyDB = sessao.DatabaseName,
                UserName = sessao.UserName,
                DbUserName = conexao.DBUser,
                DbPassword = conexao.DBPassword
            };

            if (company.Connect() != 0)
                throw new Exception(company.GetLastErrorDescription());

            return company;
        }
    }
}
