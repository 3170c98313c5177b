/*
 * Declares getting, saving and removing a Parametro; Obter takes no key.
 */
namespace MeldeVel.Dominio.Pagamentos.Parametros;
public interface IServicoDeParametro
{
    Parametro Obter();

    void Salvar(Parametro parametro);

    void Remover(Parametro parametro);
}
