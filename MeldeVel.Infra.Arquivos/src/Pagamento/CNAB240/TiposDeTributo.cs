/*
01 – GPS – Guia da Previdência Social
02 – DARF – Documento de Arrecadação da Receita Federal
03 – DARF SIMPLES – DARF com tratamento do SIMPLES
04 – DARJ – Documento de Arrecadação da Receita Estadual do Rio de Janeiro
05 – GARE ICMS – Guia de Arrecadação da Receita Estadual de São Paulo
07 – IPVA – Imposto sobre a Propriedade de Veículos Automotores
08 – DPVAT – Seguro Obrigatório de Danos Pessoais Causados por Veículos Automotores de Via Terrestre
11 – FGTS GFIP – Fundo de Garantia por Tempo de Serviço – GFIP
*/

namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    /// <summary>
    /// Tax codes are two-character strings with leading zeros. Codes 06, 09 and 10 are not defined
    /// here, so such values have no constant.
    /// </summary>
    public class TiposDeTributo
    {
        public const string GPS = "01";
        public const string DARF = "02";
        public const string DARF_SIMP = "03";
        public const string DARJ = "04";
        public const string ICMS = "05";
        public const string IPVA = "07";
        public const string DPVAT = "08";
        public const string FGTS_GFIP = "11";
    }
}
