/*
 * A single SBO migration run by Up. The SAP company, the user-field, user-table and UDO
 * repositories, and the Assembly are supplied through settable properties.
 */
using MeldeVel.Dominio.Integridade;
using System.Reflection;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IMigrationSbo
    {
        ISboCompany<ICompany> SboCompany { get; set; }
        IUserFieldRepository UserFieldCreator { get; set; }
        ITableUserRepository TabelUserCreator { get; set; }
        IUdoRepository UdoCreator { get; set; }

        Assembly Assembly { get; set; }
        void Up();
    }
}
