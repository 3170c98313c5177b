/*
 * Success response of a Banco ABC slip registration. It holds a success flag and message, the
 * returned line and payment codes, PDF, image and barcode content as strings, and a desenvolvedor
 * block whose type it shares with the error response.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10.Retornos
{
    public class RetornoSucessoRegistroBancoABCBrasilApiV10
    {
        public bool sucesso { get; set; } // true
        public string mensagem { get; set; } // string
        public string pdfBinario { get; set; } // TVRoRlJ6PQ==
        public string imagem { get; set; } // TVRoRlJ6PQ==
        public string linhaDigitavel { get; set; } // 03395763090000003404630094211109937500000010090
        public string codigoPagamento { get; set; } // 03395763090000003404630094211109937500000010090
        public string codigoDeBarras { get; set; } // TVRoRlJ6PQ==
        public DesenvolvedorBancoABCBrasilApiV10 desenvolvedor { get; set; } // {}
    }
}
