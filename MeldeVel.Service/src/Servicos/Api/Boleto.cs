using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using System;

namespace MeldeVel.Service.Servicos.Api;

#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor. Consider declaring as nullable.

public class Boleto
{
    public int Id { get; set; }
    public string NossoNumero { get; set; }
    public int NotaFiscal { get; set; }
    public int NumeroDaParcela { get; set; }
    public string TipoDeDocumento { get; set; }
    public string CodigoDoParceiro { get; set; }
    public string NomeDoParceiro { get; set; }
    public decimal ValorDoBoleto { get; set; }
    public DateTime DataDoVencimento { get; set; }
    public decimal ValorDoDesconto { get; set; }
    public decimal ValorDeAbatimento { get; set; }
    public decimal ValorDeJuros { get; set; }
    public decimal ValorDeMulta { get; set; }
    public string LinhaDigitavel { get; set; }
    public int StatusId { get; set; }
    public int SituacaoId { get; set; }
    public string LinkUrl { get; set; }
    public string StatusDescricao { get; set; }
    public string TipoCobranca { get; set; }
    public string SerialDaNf { get; set; }
    public string QrCodePix { get; set; }
    /// <summary>
    /// This is the only nullable date here, so it can be left absent. DataDoVencimento and
    /// DataDoDocumento fall back to DateTime.MinValue when they are never set.
    /// </summary>
    public DateTime? DataDoPagamento { get; set; }
    public string InscricaoParceiro { get; set; }
    public string Projeto { get; set; }
    public DateTime DataDoDocumento { get; set; }
    public string InformacaoCobranca { get; set; }
    public string ObservacoesCobranca { get; set; }
}
