/*
 * Describes the logged-in company: database, name and branch code are settable, while TemFilial is
 * read-only.
 */
namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface IEmpresaLogada
    {
        string CompanyDb { get; set; }

        string NomeDaEmpresa { get; set; }

        bool TemFilial { get; }

        int CodigoDaFilial { get; set; }
    }
}
