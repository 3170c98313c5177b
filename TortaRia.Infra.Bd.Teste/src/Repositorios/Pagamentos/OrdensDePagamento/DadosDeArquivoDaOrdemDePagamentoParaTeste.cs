/*
 * Builds test data for a payment-order file in two shapes: an ArquivoDaOrdemDePagamento object,
 * and a dictionary from column name to value for inserting a row directly. Both stamp
 * DateTime.Today as DataDeCriacao, so an object and a row built on the same day agree on that
 * field.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento;

public static class DadosDeArquivoDaOrdemDePagamentoParaTeste
{
    public static ArquivoDaOrdemDePagamento ObterArquivo(
        int codigoDaOrdemDePagamento = 1,
        string nomeDoArquivo = "remessa.txt") => new()
    {
        CodigoDaOrdemDePagamento = codigoDaOrdemDePagamento,
        DataDeCriacao = DateTime.Today,
        NomeDoArquivo = nomeDoArquivo
    };

    public static Dictionary<string, object> ObterArquivoParaTeste(
        int codigoDaOrdemDePagamento = 1,
        string nomeDoArquivo = "remessa.txt",
        byte[]? binarioDoArquivo = null)
    {
        var obj = new Dictionary<string, object>();
        obj["CodigoDaOrdemDePagamento"] = codigoDaOrdemDePagamento;
        obj["DataDeCriacao"] = DateTime.Today;
        obj["NomeDoArquivo"] = nomeDoArquivo;
        // A null binary becomes the one-byte array {1}, so the inserted row always carries file
        // content.
        obj["BinarioDoArquivo"] = binarioDoArquivo ?? new byte[] { 1 };
        return obj;
    }
}
