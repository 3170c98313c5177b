/*
 * Read side of slips: search by any number of filters, lookup of one slip or a batch by key, and
 * conversion between a slip's number and its key.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public interface ITodosOsBoletos
    {
        List<Boleto> ObterBoletosPor(params IFiltroBoleto[] filtros);
        Boleto ObterPor(int boeKey);
        List<Boleto> ObterPor(List<int> boletoIds);
        /// <summary>
        /// Forms an inverse pair with ObterNumeroBoleto: this converts a number to a key, and that
        /// converts a key to a number.
        /// </summary>
        int ObterChaveBoleto(int numeroBoleto);
        int ObterNumeroBoleto(int chaveBoleto);
        bool ExisteBoletosEmAberto();
    }
}
