/*
 * Stores account-debit return headers. The service inserts one header per imported file and lists
 * headers by passing its four filters together to the params lookup. It calls
 * ExisteRetornoDeDebitoCcParaOArquivoEBanco with the contract code and the file's bare name before
 * reading a file.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    public interface ITodosOsRetornoDeDebitoCc
    {
        RetornoDeDebitoCc ObterPor(int id);

        List<RetornoDeDebitoCc> ObterPor(params IFiltroRetornoDebitoCc[] filtros);

        int Incluir(RetornoDeDebitoCc retornoDeDebitoCc);

        void Atualizar(RetornoDeDebitoCc retornoDeDebitoCc);

        void Remover(RetornoDeDebitoCc retornoDeDebitoCc);

        bool ExisteRetornoDeDebitoCcParaOArquivoEBanco(int contratoId, string nomeDoArquivo);
    }
}
