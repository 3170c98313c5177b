/*
 * Declares SAP version checks: fixed thresholds as parameterless methods, and prefix or minimum
 * comparisons against a version string.
 */
namespace MeldeVel.Dominio.Sbo
{
    public interface ITodosSboVersion
    {
        bool EhSap92Pl04OuSuperior();
        bool EhVersaoIniciadaCom(string sapVersao);
        bool EhVersaoIgualOuSuperior(string sapVersao);
        bool EhSap93OuSuperior();
        bool EhSap10OuSuperior();
        bool EqualOrMoreThenSap91Pl04();
    }
}
