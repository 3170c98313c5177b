using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios
{
    /// <summary>
    /// Report layouts of renegotiations; Incluir returns the new code.
    /// </summary>
    public interface ITodasAsRenegociacaoLayoutRelatorio
    {
        List<RenegociacaoLayoutRelatorio> ObterTodas();
        RenegociacaoLayoutRelatorio ObterPor(int codigo);
        int Incluir(RenegociacaoLayoutRelatorio layout);
        void Atualizar(RenegociacaoLayoutRelatorio layout);
        void RemoverPor(RenegociacaoLayoutRelatorio layout);
    }
}
