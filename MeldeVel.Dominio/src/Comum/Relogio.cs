/*
 * Clock that reports the local machine time through DateTime.Now.
 */
using System;

namespace MeldeVel.Dominio.Comum
{
    public class Relogio : IRelogio
    {
        public DateTime Agora() => DateTime.Now;
    }
}
