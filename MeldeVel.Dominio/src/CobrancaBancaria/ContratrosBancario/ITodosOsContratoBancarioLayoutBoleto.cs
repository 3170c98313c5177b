/*
 * Storage contract for boleto layouts: lookup by code, by format name or by contract code, plus
 * list-based insert, update and removal.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioLayoutBoleto
    {
        ContratoBancarioLayoutBoleto ObterPor(int codigo);
        /// <summary>
        /// Looks a layout up by its format name string rather than by numeric code.
        /// </summary>
        ContratoBancarioLayoutBoleto ObterPor(string nomeFormato);
        List<ContratoBancarioLayoutBoleto> ObterPorContrato(int contratoCodigo);
        void Incluir(List<ContratoBancarioLayoutBoleto> contratoBancarioLayoutBoleto);
        void Atualizar(List<ContratoBancarioLayoutBoleto> contratoBancarioLayoutBoleto);
        void Remover(List<ContratoBancarioLayoutBoleto> contratoBancarioLayoutBoleto);
    }
}
