using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN
{
    /// <summary>
    /// Catalogues the PEFIN return is read against: the bureau's error codes (three characters) and
    /// its write-off reasons (the MotivoBaixa field), each with the title status it leads to. No
    /// file of the program holds the bureau's codes, so both catalogues start empty: the reader
    /// then keeps every returned error as not catalogued (Rejeitado) and a write-off reason with no
    /// description. Entries added here are matched by code.
    /// </summary>
    public class TabelasPefin
    {
        public List<OcorrenciaErroAdminCredito> ErrosPefin()
        {
            return new List<OcorrenciaErroAdminCredito>();
        }

        public List<OcorrenciaBancariaMotivo> OcorrenciaBancariasMotivos()
        {
            return new List<OcorrenciaBancariaMotivo>();
        }
    }
}
