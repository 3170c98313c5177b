using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// The renegotiated installments; Obter finds them by the serial of their document, ObterPor by
    /// their renegotiation.
    /// </summary>
    public interface ITodasAsRenegociacaoParcela
    {
        List<RenegociacaoParcela> Obter(int serialDocumento);
        List<RenegociacaoParcela> ObterPor(int renegociacaoId);
        List<RenegociacaoParcela> ObterPor(List<int> renegociacaoIds);
        void Adicionar(List<RenegociacaoParcela> parcelas);
        void Atualizar(List<RenegociacaoParcela> parcelas);
        void RemoverPor(int renegociacaoId);
        void RemoverPor(List<RenegociacaoParcela> parcelas);
    }
}
