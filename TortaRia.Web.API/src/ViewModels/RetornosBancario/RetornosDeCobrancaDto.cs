/*
 * Carries collection returns, their selected and unselected occurrences, the contract, the boleto
 * modality and credit options, together with a file name and its content as text. Only the three
 * lists are initialized, as empty. DataCredito stays null unless set, and the flags default to
 * false.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace TortaRia.Web.API.ViewModels.RetornosBancario;

public class RetornosDeCobrancaDto
{
    public RetornosDeCobrancaDto()
    {
        RetornosCobranca = new List<RetornoCobranca>();
        OcorrenciasRetorno = new List<RetornoCobrancaOcorrencia>();
        OcorrenciasNaoSelecionadas = new List<RetornoCobrancaOcorrencia>();
    }
    
    public List<RetornoCobranca> RetornosCobranca { get; set; }
    public List<RetornoCobrancaOcorrencia> OcorrenciasRetorno { get; set; }
    public List<RetornoCobrancaOcorrencia> OcorrenciasNaoSelecionadas { get; set; }

    public int ContratoId { get; set; }
    public ModalidadeDeBoletoEnum Modalidade { get; set; }

    /// <summary>
    /// Being nullable, an unset credit date can be told apart from a real date. A plain DateTime
    /// would hold MinValue instead.
    /// </summary>
    public DateTime? DataCredito { get; set; }
    public bool EhAlteracaoDataCredito { get; set; }
    public bool GerarAdiantamento { get; set; }
    public bool GerarCredito { get; set; }
    public string NomeArquivo { get; set; }
    public string ConteudoArquivo { get; set; }
}
