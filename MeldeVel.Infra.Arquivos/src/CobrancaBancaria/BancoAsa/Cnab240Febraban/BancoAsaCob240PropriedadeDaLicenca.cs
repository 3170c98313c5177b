/*
 * Supplies the fixed labels, input masks, bank codes and feature flags of bank 594's license
 * settings; every member returns a fixed value except the five settable lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240Febraban
{
    public class BancoAsaCob240PropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Starts all five lists empty so none is null right after construction; their public
        /// setters can still replace them later.
        /// </summary>
        public BancoAsaCob240PropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            // ModalidadeDeBoleto is get-only, so this constructor is the only place it is set and
            // it stays NaoDefinido for the life of the object.
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }
        public bool TemOutrasInformacoes => true;
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
        public string OutrasInformacao1Label => "Outras Informações 1";
        public string OutrasInformacao2Label => "Outras Informações 2";

        public string OutrasInformacao1Mascara => "";

        public string OutrasInformacao2Mascara => "";

        public string OutrasInformacao3Label => "";

        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }

        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }

        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Código Cliente";
        public string AgenciaMascara => "0000-0";
        public string ContaMascara => "000000000-0";
        public string NossoNumeroMascara => "0000000000";
        public string ConvenioMascara => "0000000";
        public string DescricaoDoCedente => "Cedente";
        /// <summary>
        /// BancoCodigo and BancoNumero both return "594", the same code BancoAsaCob240Layout lists
        /// in CodigosDeBanco.
        /// </summary>
        public string BancoCodigo => "594";
        public string BancoNumero => "594";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
    }
}
