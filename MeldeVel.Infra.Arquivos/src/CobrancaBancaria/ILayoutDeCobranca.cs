/*
 * Extends ILayoutBancario with a bank's billing catalogues: remittance actions, document species
 * and their abbreviations as string dictionaries, return occurrences, boleto formats, portfolios,
 * license properties and boleto modality.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface ILayoutDeCobranca : ILayoutBancario
    {
        Dictionary<string, string> ObterAcoesRemessa();
        Dictionary<string, string> ObterEspecieDocumento();
        Dictionary<string, string> ObterSiglaEspeciesDeDocumentos();
        List<OcorrenciaBancaria> ObterOcorrenciaBancarias();
        List<string> FormatosDeBoleto { get; }
        IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        List<ICarteira> Carteiras { get; }
        ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
    }
}
