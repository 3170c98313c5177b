/*
 * Carries payment order returns and their occurrences for a contract, together with a file name
 * and its content as a string. Both lists start empty, and the strings stay null until set.
 */
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;

namespace TortaRia.Web.API.ViewModels.RetornoDePagamento;

public class RetornoDePagamentoDto
{
    public RetornoDePagamentoDto()
    {
        RetornosDePagamento = new List<RetornoDeOrdemDePagamento>();
        OcorrenciasDoRetornoDeOrdemDePagamento = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();
    }
    
    public int ContratoId { get; set; }
    public List<RetornoDeOrdemDePagamento> RetornosDePagamento { get; set; }
    public List<OcorrenciaDoRetornoDeOrdemDePagamento> OcorrenciasDoRetornoDeOrdemDePagamento { get; set; }

    public string NomeArquivo { get; set; }
    public string ConteudoArquivo { get; set; }
}
