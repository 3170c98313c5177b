/*
 * Typed shape of the slip query reply. It nests as data, then dadosConsulta, then three parts: the
 * slip, its settlement or write-off block, and its list of instruction events. A reader must walk
 * each level, since a block absent from the reply leaves its property null.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23.Retornos
{
    /// <summary>
    /// Query reply: the slip with its situation and amounts, its settlement and its instructions.
    /// </summary>
    public class RetornoSucessoConsultaBancoSafraApiV23
    {
        public DadosDaConsultaBancoSafraApiV23 data { get; set; }
    }

    public class DadosDaConsultaBancoSafraApiV23
    {
        public DadosConsultaBancoSafraApiV23 dadosConsulta { get; set; }
    }

    public class DadosConsultaBancoSafraApiV23
    {
        public DadosBoletoBancoSafraApiV23 dadosBoleto { get; set; }
        public DadosLiquidacaoBancoSafraApiV23 dadosLiquidacaoBaixado { get; set; }
        public List<InstrucaoOcorrenciaBancoSafraApiV23> instrucoesOcorrencias { get; set; }
    }

    public class DadosBoletoBancoSafraApiV23
    {
        public string situacao { get; set; }
        /// <summary>
        /// Amounts are decimal, so one missing from the reply keeps the default 0 and looks the
        /// same as a real zero.
        /// </summary>
        public decimal valorBoleto { get; set; }
        public decimal valorJuros { get; set; }
        public decimal valorMulta { get; set; }
        public decimal valorDesconto1 { get; set; }
        public decimal valorDesconto2 { get; set; }
        public decimal valorDesconto3 { get; set; }
        public decimal valorAbatimento { get; set; }
    }

    public class DadosLiquidacaoBancoSafraApiV23
    {
        /// <summary>
        /// The date is kept as text, so parsing it is left to whoever reads it.
        /// </summary>
        public string dataLiquidacaoBaixa { get; set; }
    }

    public class InstrucaoOcorrenciaBancoSafraApiV23
    {
        public string data { get; set; }
    }
}
