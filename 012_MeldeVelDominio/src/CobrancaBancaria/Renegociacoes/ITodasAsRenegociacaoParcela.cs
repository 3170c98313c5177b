using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// The renegotiated installments; Obter finds them by the serial of their document.
    /// </summary>
    public interface ITodasAsRenegociacaoParcela
    {
        List<RenegociacaoParcela> Obter(int serialDocumento);
        void Adicionar(List<RenegociacaoParcela> parcelas);
        void Atualizar(List<RenegociacaoParcela> parcelas);
        void RemoverPor(int renegociacaoId);
        void RemoverPor(List<RenegociacaoParcela> parcelas);
    }
}
