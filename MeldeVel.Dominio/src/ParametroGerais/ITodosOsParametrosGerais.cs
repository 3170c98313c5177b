/*
 * Declares storage for ParametroGeral; Obter takes no key and returns one object.
 */
namespace MeldeVel.Dominio.ParametroGerais
{
    public interface ITodosOsParametrosGerais
    {
        ParametroGeral Obter();
        void Incluir(ParametroGeral parametro);
        void Atualizar(ParametroGeral parametro);
        void Remover(ParametroGeral parametro);
    }
}
