/*
 * Declares the repository for company certificates, found by certificate code or listed by company
 * code. CarregarX509Certificado returns object, so callers must cast the result to the type the
 * implementation loads.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface ITodasAsEmpresaLocalCertificado
    {
        EmpresaLocalCertificado ObterPor(int codigo);
        List<EmpresaLocalCertificado> ObterTodosPor(int empresaCodigo);
        void Incluir(EmpresaLocalCertificado empresaCertificado);
        void Atualizar(EmpresaLocalCertificado empresaCertificado);
        void Remover(List<EmpresaLocalCertificado> empresaCertificados);
        object CarregarX509Certificado(EmpresaLocalCertificado empresaCertificado);
    }
}
