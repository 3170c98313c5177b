/*
 * Declares the card operator store. As ObterPor shows, an operator is found by consolidator code
 * plus operator code. ObterTodasChavesDeValores returns string key/value pairs for one
 * consolidator. Inserts, updates and removals take lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras
{
    public interface ITodasAsOperadoras
    {
        OperadoraDeCartao ObterPor(string consolidadorCodigo, string codigo);

        List<OperadoraDeCartao> ObterTodasPor(string consolidadorCodigo);

        List<KeyValuePair<string, string>> ObterTodasChavesDeValores(string consolidadorCodigo);

        void Incluir(List<OperadoraDeCartao> listaDeOperadoras);

        void Remover(List<OperadoraDeCartao> listaDeOperadoras);

        List<OperadoraDeCartao> ObterTodas();

        void Atualizar(List<OperadoraDeCartao> listaDeOperadoras);
    }
}
