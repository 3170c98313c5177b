/*
 * Exception that carries only a message; it declares no other constructor.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.Excecoes
{
    public class NfseSemQueryNfseException: Exception
    {
        public NfseSemQueryNfseException(string mensagem) : base(mensagem){   }
    }
}
