/*
 * Contract for presenting an exception to the user through Show.
 */
using System;
using Nampula.UI;

namespace MeldeVel.UI.Utilitarios
{
    public interface IMsgException
    {
        void Show(Exception exception);
    }
}
