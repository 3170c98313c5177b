/*
 * Defines a factory that exposes import origins in a string-keyed dictionary, alongside
 * MontaLista, which takes an optional contract defaulting to null.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi
{
    public interface IFabricaDeOrigemDeImportacaoDeDdaApi
    {
        Dictionary<string, OrigemDeImportacaoDeDdaApi> OrigemDeImportacaoDeDdaApi { get; }
        void MontaLista(ContratoBancarioDePagamento contrato = null);
    }
}
