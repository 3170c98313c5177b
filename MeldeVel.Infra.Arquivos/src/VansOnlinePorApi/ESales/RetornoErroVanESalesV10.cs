/*
 * Shape of an E-Sales error reply; its lowercase properties mirror the JSON keys.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales
{
    public class RetornoErroVanESalesV10
    {
        public string error { get; set; }
        public string details { get; set; }
        public string stack { get; set; }
    }
}
