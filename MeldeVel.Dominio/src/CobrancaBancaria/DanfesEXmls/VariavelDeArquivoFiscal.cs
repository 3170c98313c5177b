/*
 * One template variable as offered to users: its origin label, property name, braced token and
 * type name.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public class VariavelDeArquivoFiscal
    {
        public string Origem { get; set; }
        public string Nome { get; set; }
        public string Variavel { get; set; }
        public string Tipo { get; set; }
    }
}
