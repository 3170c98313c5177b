/*
 * Marks a dynamic filter as Publico (0) or Privado (1); both values are implicit.
 */
namespace MeldeVel.Dominio.FiltrosDinamicos;

public enum CompartilhamentoDoFiltroDinamicoEnum
{
    Publico,

    Privado
}
