/*
 * Declares storage for Certificado records: fetch by code, by branch code, the last one or all,
 * insert, update one or many, remove many, and load an X509 certificate.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ParametroGerais.Certificados
{
    public interface ITodosOsCertificado
    {
        Certificado ObterPor(int codigo);
        Certificado ObterUltimo();
        List<Certificado> ObterTodosPor(int codigoFilial);
        List<Certificado> ObterTodos();
        void Incluir(Certificado certificado);
        void Atualizar(Certificado certificado);
        void Atualizar(List<Certificado> certificados);
        void Remover(List<Certificado> certificados);
        /// <summary>
        /// Both loaders return object rather than a certificate type, so callers cast the result.
        /// </summary>
        object CarregarX509Certificado(Certificado certificado);
        object CarregarX509CertificadoEmMemoria(Certificado certificado);
    }
}
