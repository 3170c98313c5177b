using System.Collections.Generic;

namespace MeldeVel.Dominio.ParametroGerais.Certificados
{
    /// <summary>
    /// Service for digital certificates, with per-branch lookup and X509 loading.
    /// </summary>
    public interface IServicoCertificado
    {
        /// <summary>
        /// Grava certificado caso ele não esteja caso ele exista irá atualizar
        /// </summary>
        /// <param name="certificado"></param>
        void Salvar(Certificado certificado);

        /// <summary>
        /// Atualiza uma lista de certificados
        /// </summary>
        /// <param name="certificados"></param>
        void Atualizar(List<Certificado> certificados);

        /// <summary>
        /// Remove uma lista de certificados
        /// </summary>
        /// <param name="certificados"></param>
        void RemoverPor(List<Certificado> certificados);

        /// <summary>
        /// Retorna todos os certificados
        /// </summary>
        /// <returns></returns>
        List<Certificado> ObterTodos(bool preencherCombos = false);

        /// <summary>
        /// Retorna certificado por codigo
        /// </summary>
        /// <returns></returns>
        Certificado ObterPor(int codigo);

        /// <summary>
        /// Retorna todos os certificados por codigo da filial
        /// </summary>
        /// <param name="codigoFilial"></param>
        /// <returns></returns>
        List<Certificado> ObterTodosPor(int codigoFilial, bool preencherCombos = false);

        /// <summary>
        /// Carrega o Certificado X509
        /// </summary>
        /// <param name="certificado"></param>
        /// <returns></returns>
        object CarregarX509Certificado(Certificado certificado);
    }
}
