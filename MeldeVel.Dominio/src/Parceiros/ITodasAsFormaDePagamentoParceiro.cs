/*
 * Declares reads of FormaDePagamentoParceiro, all or for one partner code, each with an optional
 * bancoDeDados defaulting to null.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodasAsFormaDePagamentoParceiro
    {
        List<FormaDePagamentoParceiro> ObterTodas(string bancoDeDados = null);
        List<FormaDePagamentoParceiro> ObterTodasPor(string codigoDoParceiro, string bancoDeDados = null);
    }
}
