/*
 * Describes the Santander Colombia XML V3 layout through ILayoutDePagamento: its code and label,
 * bank code 065, country CO and layout type, plus the lookup tables for payment purposes and
 * occurrences.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Colombia.XmlV3
{
    public class SantanderXmlV3Layout : ILayoutDePagamento
    {
        public string CodigoDoLayout => "XML_V3";
        public string DescricaoDoLayout => "Santander Xml V3";
        /// <summary>
        /// Each access builds a new list; 065 is also the Prty value the generator sends for Pix
        /// payments.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "065" };
        public List<string> Paises => new List<string> { "CO" };
        /// <summary>
        /// The enum value is converted with To&lt;int&gt;, marking the layout for both remittance
        /// and return.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();

        /// <summary>
        /// Builds a new dictionary on every call. Keys 01 to 13 each pair two meanings separated by
        /// a slash, and the five-digit keys from 20000 upward describe other payment purposes.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            var retorno = new Dictionary<string, string>
            {
                ["01"] = "Liquidación de Operación con Valores / Pago de Nomina",
                ["02"] = "Liquidación de Operación Derivada / Pago de Vacaciones",
                ["03"] = "Liquidación de Operación Cambiaria /  Pago de Gratificaciones",
                ["04"] = "Pago de Servicios / Pago de Comisiones",
                ["05"] = "Pago de Bienes /  Pago de Beca",
                ["06"] = "Otorgamiento de Préstamo / Pago de Pension",
                ["07"] = "Pago de Préstamo / Pago por Subsidios",
                ["08"] = "Otros / Otros Pagos por Transferencia",
                ["09"] = "Pago de Honorarios",
                ["10"] = "Pago de Prestamo",
                ["11"] = "Pago de Viaticos",
                ["12"] = "Anticipo de Viaticos",
                ["13"] = "Pago de Fondo de Ahorro",
                ["20000"] = "COMMUNICATION, BUILDING AND TRANSPORT SERVICES",
                ["20002"] = "INFORMATIC SERVICES",
                ["20005"] = "ADMINISTRATION, FEES, OTHERS",
                ["20007"] = "PERSONAL SERVICES, CULTURAL AND SERVICIOS PERSONALES, CULTURALES Y RECREATIVOS",
                ["20008"] = "INFORMATION SERVICES",
                ["20024"] = "RETIREMENT, FAMILY ASSISTANCE, CONTRIBUTIONS",
                ["20040"] = "TRANSPORT AND MACHINES RENT",
                ["20080"] = "OTHERS",
                ["20090"] = "FUTURE TRANSFERS AND INTERNATIONAL TRANSFERS",
                ["20500"] = "IMPORT COVERAGE",
                ["20830"] = "COPYRIGHT, PATENTS",
                ["20450"] = "EARLY BUYER REPAYMENT",
                ["20470"] = "FOREIGN TRADE COMISSION",
                ["20700"] = "INSURANCE PREMIUM, OTHERS",
                ["20750"] = "COMPENSATION OF INSURANCE AGREEMENTS"
            };

            return retorno;
        }

        /// <summary>
        /// Reported as true; the generator's filter does include both Pix modalities.
        /// </summary>
        public bool PixImplementado => true;

        /// <summary>
        /// Only the default occurrence 00 is defined.
        /// </summary>
        public Dictionary<string, string> ObterOcorrencias()
        {
            var retorno = new Dictionary<string, string>
            {
                ["00"] = "Ocorrência Padrão"
            };

            return retorno;
        }

        /// <summary>
        /// Maps 00, the same key ObterOcorrencias uses, to SituacaoDaOcorrenciaEnum.Nenhuma
        /// converted to int.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            var retorno = new Dictionary<string, int>
            {
                ["00"] = SituacaoDaOcorrenciaEnum.Nenhuma.To<int>()
            };

            return retorno;
        }
    }
}
