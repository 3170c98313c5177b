/*
 * Declares the received-charge repository. Charges are looked up by boleto ids or through params
 * filters, and they are inserted as a list. The status update records a reason, a user and a date
 * for a list of codes.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public interface ITodosOsEncargosRecebidos
    {
        List<EncargoRecebido> ObterPor(List<int> boletoIds);
        List<EncargoRecebido> ObterPor(params IFiltraEncargoRecebido[] filtros);
        void Incluir(List<EncargoRecebido> encargos);
        void AtualizarStatus(List<int> codigos, StatusDeEncargoRecebidoEnum status, string motivo, string usuario, DateTime dataDaAtualizacao);
    }
}
