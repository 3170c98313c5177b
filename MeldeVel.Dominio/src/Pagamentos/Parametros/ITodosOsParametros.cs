/*
 * Declares storage for Parametro: a keyless Obter plus separate insert, update and remove.
 */
namespace MeldeVel.Dominio.Pagamentos.Parametros;
public interface ITodosOsParametros
{
    Parametro Obter();

    void Incluir(Parametro parametro);

    void Atualizar(Parametro parametro);

    void Remover(Parametro parametro);
}
