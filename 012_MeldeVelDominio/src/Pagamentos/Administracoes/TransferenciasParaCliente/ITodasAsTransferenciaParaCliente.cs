using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    public interface ITodasAsTransferenciaParaCliente
    {
        TransferenciaParaCliente ObterPor(int id);
        List<TransferenciaParaCliente> ObterPor(params IFiltraTransferenciaParaCliente[] filtros);
        int Incluir(TransferenciaParaCliente transferenciaParaCliente);
        void Atualizar(List<TransferenciaParaCliente> transferenciasParaCliente);
        void AtualizarSituacao(List<int> ids, BoletoSituacao situacao);
        void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao);
    }
}
