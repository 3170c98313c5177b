/*
 * Manages UDOs by code: check that one exists, add, delete, or replace its form with SRF XML.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IUdoRepository
    {
        bool Exists(string codeForUdo);

        void Add(Udo userField);
        void DeleteUdo(string codeForUdo);

        void UpdateFormSrf(string codeForUdo, string xmlFormSrf);
    }
}
