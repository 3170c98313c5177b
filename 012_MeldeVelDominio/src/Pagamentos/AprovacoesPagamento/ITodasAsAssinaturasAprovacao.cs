using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public interface ITodasAsAssinaturasAprovacao
    {
        List<AssinaturasAprovacao> ObterPor(string codigoDaOrdemDePagamento);
        void Incluir(AssinaturasAprovacao assinatura);
        void RemoverPor(List<string> codigosDasOrdensDePagamento);
    }
}
