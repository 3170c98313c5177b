/*
 * Declares BoletoDoSap access: one by id, filtered lists through two query methods, Baixar
 * returning an int, cancel, and a check for open boletos.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;

namespace MeldeVel.Dominio.Sbo.BoletosSap
{
    public interface ITodosOsBoletoReceberDoSap
    {
        BoletoDoSap ObterPor(int boletoId);

        List<BoletoDoSap> ObterPor(params IFiltroBoletoDoSap[] filtros);

        List<BoletoDoSap> ObterPorLcm(params IFiltroBoletoDoSap[] filtros);

        int Baixar(BoletoDoSap boletoDoSap);
        void Cancelar(BoletoDoSap boletoDoSap);
        bool ExisteBoletosEmAberto();
    }
}
