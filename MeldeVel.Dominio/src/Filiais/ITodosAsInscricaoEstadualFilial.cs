/*
 * Lists the state registrations of one branch, found by its id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Filiais;

public interface ITodosAsInscricaoEstadualFilial
{
    List<InscricaoEstadualFilial> ObterPor(int filialId);
}
