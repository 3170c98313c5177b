/*
 * Pix key kinds numbered 0 to 4 in declaration order, and boleto statuses with sparse explicit
 * values, where casting an unlisted integer such as 1 yields an unnamed value rather than an
 * error.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank
{
	public enum TipoDeChavePixApiFitBankEnum
	{
		NumeroDeSegurancaSocial,
		NumeroFiscal,
		Email,
		NumeroDeTelefone,
		CodigoAleatorio
	}

    public enum StatusBoletoFitBankApiEnum
	{
		Created = 0,
		Analysing = 2,
		Authorized = 3,
		Registered = 6,
		Canceled = 8,
		Settled = 9,
		AwaitingPayment = 11,
		Error = 12,
		CanceledRefund = 15
	}
}
