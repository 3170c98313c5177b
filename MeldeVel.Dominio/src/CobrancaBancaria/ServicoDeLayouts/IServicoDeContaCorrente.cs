using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts
{
    /// <summary>
    /// Builds the bank account of a billing contract for a modality (its layout, licence, wallet
    /// and beneficiary), through which slips are calculated and remittance and return files made.
    /// </summary>
    public interface IServicoDeContaCorrente
    {
        IContaCorrenteCobranca ObterContaCorrente(ContratoBancario contratoBancario, int modalidadeId, bool ehRemessa = false,
            string acaoDaRemessa = null, bool ehGeracao = false, ContratoBancarioLicenca licenca = null,
            bool processarOsArquivosRemessaRetorno = false);

        /// <summary>
        /// The company as beneficiary of its slips.
        /// </summary>
        IEntidadeBancaria ObterCedenteEmpresa(EmpresaLocal empresaLocal);

        /// <summary>
        /// What the licence of the contract (or the given licence, or the licence file) allows.
        /// </summary>
        ContratoBancarioPropriedadeDaLicenca ObterPropriedadeDaLicenca(ContratoBancario contratoBancario, string caminhoDaLicenca = null,
            ContratoBancarioLicenca licenca = null, bool validarLicenca = false);

        /// <summary>
        /// The licences of the bank that the licence server holds for the company; with
        /// ignorarErroDoPortal a refusal of the server gives none.
        /// </summary>
        List<ContratoBancarioLicenca> ObterLicencaBanco(EmpresaLocal empresaLocal, string bancoNumero, bool ignorarErroDoPortal = false);
    }
}
