/*
 * Declares one lookup of AdiantamentoFornecedor for a list of string codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Adiantamentos
{
    public interface ITodosOsAdiantamentoFornecedor
    {
        List<AdiantamentoFornecedor> ObterAbertoPor(List<string> code);
    }
}
