/*
 * Contract that takes a list of partner-update entries either to update the partners or to update
 * their registration-data status.
 */
using System.Collections.Generic;
namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    public interface ITodosOsParceiroAtualizarDados
    {
        void AtualizarParceiro(List<AtualizarDadosParceiroAdminCredito> parceirosAtualizacao);
        void AtualizarStatusDadosCadastrais(List<AtualizarDadosParceiroAdminCredito> parceirosAtualizacao);
    }
}
