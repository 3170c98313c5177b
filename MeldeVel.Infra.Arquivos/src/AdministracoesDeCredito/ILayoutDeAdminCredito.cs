/*
 * Adds credit-administration details to a bank layout: field properties, a string-keyed bank map,
 * an int movement type and a default remittance file name.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public interface ILayoutDeAdminCredito : ILayoutBancario
    {
        IPropriedadeAdminCredito PropriedadeAdminCredito { get; }
        Dictionary<string, string> Bancos { get; }
        int TipoMovimento { get; }
        string ArquivoDeRemessaPadrao { get; }
    }
}
