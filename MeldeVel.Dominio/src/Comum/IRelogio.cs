/*
 * Declares a clock whose Agora gives the current date and time.
 */
using System;

namespace MeldeVel.Dominio.Comum
{
    public interface IRelogio
    {
        DateTime Agora();
    }
}
