/*
 * Declares the local-company service. A company can be looked up by code, by a list of codes, by
 * database name or by a FiltroEmpresaLocal. The service also saves and imports companies, links
 * and removes certificates, and updates API tokens. ObterEmpresaOuExcessao returns a single
 * company, found either by database alone or by database together with a branch id.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface IServicoDeEmpresaLocal
    {
        EmpresaLocal ObterPor(int codigo);
        List<EmpresaLocal> ObterPor(List<int> codigos);
        List<EmpresaLocal> ObterPor(string bancoDeDados);
        /// <summary>
        /// This overload takes the concrete FiltroEmpresaLocal, whereas the repository's ObterPor
        /// takes IFiltroEmpresaLocal params.
        /// </summary>
        List<EmpresaLocal> ObterPor(FiltroEmpresaLocal filtro);
        List<EmpresaLocal> ObterTodas();
        void Salvar(List<EmpresaLocal> empresasLocal);
        void Salvar(EmpresaLocal empresasLocal);
        List<EmpresaLocal> ObterTodasPorTaxNfeOuTaxNfse();
        EmpresaLocal ObterEmpresaOuExcessao(string bancoDeDados, int filialId);
        List<EmpresaEmailPorProjeto> ObterEmailsPorProjeto(string bancoDeDados, List<string> projetos);
        EmpresaLocal ObterEmpresaOuExcessao(string bancoDeDados);
        /// <summary>
        /// Certificate members here use the Certificado type from ParametroGerais, not the
        /// EmpresaLocalCertificado handled by the certificate repository.
        /// </summary>
        List<Certificado> ObterCertificadosPor(EmpresaLocal linhaSelecionada);
        void RemoverVincularCertificadoEmpresa(List<Certificado> certificados);
        void SalvarCertificado(Certificado Certificado);
        void RemoverCertificado(Certificado certificado);
        bool AhNFeEstaInstalada();
        bool AhNFSeEstaInstalada();
        void Importar(List<EmpresaLocal> empresas);
        void AtualizarTokenApiWhatsApp(EmpresaLocal empresaLocal);
        void AtualizarBancoDeDadosCCC(List<EmpresaLocal> empresasLocal);
        void AtualizarTokenApiEmail(EmpresaLocal empresaLocal);
    }
}
