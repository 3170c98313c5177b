/*
 * Describes the Santander Pix layout that needs no remittance file: layout code "033_PIX_API" for
 * bank "033" in "BR", a single "PIX" carteira of type "P", and one print format. Each lookup
 * method returns a one-entry dictionary or list keyed by "PIX". ModalidadeDeBoleto is read from
 * the license properties created in the constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix.SemRem
{
    public class BancoSantanderCobPixSemRemessaLayout: ILayoutDeCobranca, ILayoutBancario
    {
        public BancoSantanderCobPixSemRemessaLayout()
        {
            PropriedadeDaLicenca = new BancoSantanderCobPixSemRemessaPropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira()
                {
                    Codigo = "PIX",
                    Nome = "Banco Santander PIX API - Sem Remessa de Arquivo",
                    Tipo = "P"
                },
            };

            FormatosDeBoleto = new List<string>{"033_PIX_QrCode"};
        }
        
        public string CodigoDoLayout => "033_PIX_API";

        public string DescricaoDoLayout => "Banco Santander PIX API - Sem Remessa de Arquivo";

        /// <summary>
        /// Expression-bodied, so every read builds a new list, and changes made by a caller are not
        /// seen by later reads.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "033" };
        
        public List<string> Paises => new List<string> { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                {"PIX", "PIX"},
            };
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return new List<OcorrenciaBancaria>()
            {
                new OcorrenciaBancaria() { Codigo = "00", Descricao = "PIX", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>() },
            };
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return new Dictionary<string, string>
            {
                {"PIX", "PIX API Registro"},
            };
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return new Dictionary<string, string>
            {
                {"PIX", "PIX"},
            };
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
