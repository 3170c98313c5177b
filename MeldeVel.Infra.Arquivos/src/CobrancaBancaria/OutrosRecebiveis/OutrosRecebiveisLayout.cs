/*
 * Layout and license settings for the Outros Recebíveis layout. OutrosRecebiveisLayout lists its
 * codes, one carteira, one print format and its lookup tables, and takes its modality from the
 * OutrosRecebiveisPropriedadeDaLicenca it creates. The license object fixes every label and mask
 * as a constant and starts its five lists empty. ObterAcoesRemessa returns nothing and
 * RemessaOutrosRecebiveis throws, so this layout offers no remessa path.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.OutrosRecebiveis
{
    public class OutrosRecebiveisLayout : ILayoutDeCobranca
    {
        /// <summary>
        /// Each get-only property is set here once and cannot be reassigned later, though the lists
        /// themselves stay mutable.
        /// </summary>
        public OutrosRecebiveisLayout()
        {
            PropriedadeDaLicenca = new OutrosRecebiveisPropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira
                {
                    Codigo = "OUTROSREC",
                    Nome = "Outros Recebíveis - Transferência",
                    Tipo = "O",
                }
            };
            FormatosDeBoleto = new List<string> { "10008_OUTROS_REC" };
        }

        /// <summary>
        /// Same text as the only FormatosDeBoleto entry. The code 10008 in CodigosDeBanco also
        /// matches BancoCodigo and BancoNumero on the license object.
        /// </summary>
        public string CodigoDoLayout => "10008_OUTROS_REC";
        public string DescricaoDoLayout => "Outros Recebíveis - Sem Comunicação Bancária";
        /// <summary>
        /// A new list is built on each read, so changes made to a returned list are lost.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "10008" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                { "OR", "OR" }
            };
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return new List<OcorrenciaBancaria>
            {
                new OcorrenciaBancaria
                {
                    Codigo = "00",
                    Descricao = "Outros Recebíveis",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                }
            };
        }

        /// <summary>
        /// Returns an empty dictionary, so no remessa action is offered for this layout.
        /// </summary>
        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return new Dictionary<string, string>();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return new Dictionary<string, string>
            {
                { "OR", "Outros Recebíveis" }
            };
        }
    }

    /// <summary>
    /// Fixed values read by OutrosRecebiveisLayout. Unlike the Justa version, every mask here is
    /// empty, and ModalidadeDeBoleto is computed on each read instead of being stored.
    /// </summary>
    public class OutrosRecebiveisPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Only the lists need setup. The constructor creates them empty so that none starts null,
        /// and callers may replace them through their setters.
        /// </summary>
        public OutrosRecebiveisPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
        }

        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Código Cedente";
        public string AgenciaMascara => "";
        public string ContaMascara => "";
        public string NossoNumeroMascara => "";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Cedente";
        public string BancoCodigo => "10008";
        public string BancoNumero => "10008";
        public bool TemSacadorAvalista => false;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.OutrosRecebiveis;
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
