/*
 * Describes the Santander Chile XML V3 layout: its code and description, the bank codes and
 * country it applies to, its layout type, a table of payment purpose codes and a single default
 * occurrence. The generator and reader classes assign an instance of it as LayoutBancario.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Chile.XmlV3
{
    public class SantanderChileXmlV3Layout : ILayoutDePagamento, ILayoutBancario
    {
        public string CodigoDoLayout { get => "CHILE_XML_V3"; }
        public string DescricaoDoLayout { get => "Santander Chile Xml V3"; }

        /// <summary>
        /// The getter builds a new list on every access, so changes made by a caller are not kept.
        /// </summary>
        public System.Collections.Generic.List<string> CodigosDeBanco
        {
            get => new System.Collections.Generic.List<string>() 
            { 
                "035",
                "037"
            };
        }

        public System.Collections.Generic.List<string> Paises
        {
            get => new System.Collections.Generic.List<string>()
            {
                "CL"
            };
        }

        /// <summary>
        /// Reports the layout as supporting both remittance and return. The reader for this layout
        /// still throws on every operation.
        /// </summary>
        public int TipoLayout { get => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>(); }

        /// <summary>
        /// Builds a new dictionary of purpose code to English description on each call.
        /// Dictionary.Add throws on a repeated key, so any new code must be distinct from those
        /// listed.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            Dictionary<string, string> finalidades = new Dictionary<string, string>();
            finalidades.Add("20000", "COMMUNICATION, BUILDING AND TRANSPORT SERVICES");
            finalidades.Add("20002", "INFORMATIC SERVICES");
            finalidades.Add("20005", "ADMINISTRATION, FEES, OTHERS");
            finalidades.Add("20007", "PERSONAL SERVICES, CULTURAL AND SERVICIOS PERSONALES, CULTURALES Y RECREATIVOS");
            finalidades.Add("20008", "INFORMATION SERVICES");
            finalidades.Add("20024", "RETIREMENT, FAMILY ASSISTANCE, CONTRIBUTIONS");
            finalidades.Add("20040", "TRANSPORT AND MACHINES RENT");
            finalidades.Add("20080", "OTHERS");
            finalidades.Add("20090", "FUTURE TRANSFERS AND INTERNATIONAL TRANSFERS");
            finalidades.Add("20500", "IMPORT COVERAGE");
            finalidades.Add("20830", "COPYRIGHT, PATENTS");
            finalidades.Add("20450", "EARLY BUYER REPAYMENT");
            finalidades.Add("20470", "FOREIGN TRADE COMISSION");
            finalidades.Add("20700", "INSURANCE PREMIUM, OTHERS");
            finalidades.Add("20750", "COMPENSATION OF INSURANCE AGREEMENTS");

            return finalidades;
        }


        /// <summary>
        /// Reports PIX as supported, which matches the PIX transfer modalities accepted by the
        /// remittance generator.
        /// </summary>
        public bool PixImplementado => true;

        /// <summary>
        /// The only occurrence is "00", because no return file is read for this layout.
        /// </summary>
        public Dictionary<string, string> ObterOcorrencias()
        {
            var ocorrencias = new Dictionary<string, string>();
            ocorrencias.Add("00", "Ocorrência Padrão");
            return ocorrencias;
        }
        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            var ocorrencias = new Dictionary<string, int>();
            // Maps the same "00" code to the Nenhuma situation as an int.
            ocorrencias.Add("00", SituacaoDaOcorrenciaEnum.Nenhuma.To<int>());
            return ocorrencias;
        }
    }
}
