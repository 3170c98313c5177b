/*
 * Declares one operation that writes a remittance file into a target directory from a payment
 * order, its contract and a file sequence number, returning a string.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
    public interface IServicoDeGeracaoDeArquivoDeRemessa
    {
        string GerarArquivoDeRemessa(string diretorioDeGeracao, OrdemDePagamento ordemDePagamento, ContratoBancarioDePagamento contrato, int sequenciaDoArquivo);
    }
