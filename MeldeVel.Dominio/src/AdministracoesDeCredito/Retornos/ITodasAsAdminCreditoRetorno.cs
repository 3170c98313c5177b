using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// Persistence of the retornos from the credit bureau.
    /// </summary>
    public interface ITodasAsAdminCreditoRetorno
    {
        AdminCreditoRetorno ObterPor(int retornoId);
        List<AdminCreditoRetorno> ObterPor(IFiltraAdminCreditoRetorno[] filtros);
        /// <summary>
        /// The retornos of the file name imported on the day.
        /// </summary>
        List<AdminCreditoRetorno> ObterPor(string nomeDoArquivo, DateTime dataArquivo);
        List<AdminCreditoRetorno> ObterPorTipoMovimento(int tipoMovimentoId);
        int Incluir(AdminCreditoRetorno retorno);
        void Atualizar(AdminCreditoRetorno retorno);
        void Remover(AdminCreditoRetorno retorno);
        bool ExisteRetornosVinculadosAoConvenio(int convenioId);
    }
}
