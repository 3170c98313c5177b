/*
 * Storage contract for contract licences, found by file name, file id or contract codes, with
 * list-based writes and removal by contract id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioLicenca
    {
        ContratoBancarioLicenca ObterLicenca(string arquivoNome);
        /// <summary>
        /// Same name as the string overload, but the argument is an integer file id.
        /// </summary>
        ContratoBancarioLicenca ObterLicenca(int arquivoId);
        List<ContratoBancarioLicenca> ObterPor(int contratoCodigo);
        List<ContratoBancarioLicenca> ObterPor(List<int> contratosCodigos);
        void Incluir(List<ContratoBancarioLicenca> contratoBancarioLicencas);
        void Atualizar(List<ContratoBancarioLicenca> contratoBancarioLicencas);
        void Remover(List<ContratoBancarioLicenca> contratoBancarioLicencas);
        void Remover(int contratoId);
    }
}
