/*
 * Computes, for this bank, the bank number with its check digit, the nosso número, the barcode and
 * the digitable line of each billing document, and prepares documents for printing. CalcularBoleto
 * runs these steps per document, and the barcode must be set before the digitable line because
 * CalcularLinhaDigitável reads parts of documento.CodigoDeBarras. Both outputs are built from the
 * same 25-character free field made by ObterCampoLivreDoParaCodigoDeBarras.
 * ObterBoletoParaImpressao calls ContaCorrenteCobranca.CalcularBoleto, reshapes display fields on
 * each document and hands the list to ImpressaoBoleto.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBpnParibas.Cnab400;

public class BancoBpnParibasProcessarBoleto : BaseProcessadorDeBoleto
{
    private readonly ModuloCalculo _moduloDeCalculo;
    private const int Zero = 0;
    private const int NumeroUm = 1;
    private const int NumeroOnze = 11;

    public BancoBpnParibasProcessarBoleto()
    {
        LayoutsBancario = new List<ILayoutDeCobranca> { new BancoBpnParibasCob400Layout() };
        _moduloDeCalculo = new();
    }

    public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
    {
        // The bank number is taken from the first document only and written to every document; an
        // empty list yields null here and the loop does nothing.
        string? numeroBancoComDigito = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);
        foreach (DocumentoCobranca documento in documentosCobranca)
        {
            documento.NumeroBanco = numeroBancoComDigito;
            documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
            BloquearConvonioVazioSeNecessario();

            if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
            {
                documento.NossoNumero = CalcularNossoNumero();
                // Stores the stripped nosso número cut to the mask's digit count, which drops the
                // trailing check digit: with a 10-digit mask, "0000000123-4" becomes "0000000123".
                ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.RemovaSimbolos()[..LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length];
            }

            documento.CodigoDeBarras = CalcularCodigoBarras(documento);
            documento.LinhaDigitavel = CalcularLinhaDigitável(documento);
        }
    }

    private string? CalculaDigitoDoBancoEObterNumero(string? numeroBanco)
    {
        // Keeps the part before any '-' and appends a freshly computed modulo-11 digit, so "752"
        // and "752-x" both become "752-" plus the computed digit; null or empty input is returned
        // unchanged.
        return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : $"{numeroBanco.Split('-')[0]}-{_moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>()}";
    }

    private string CalcularCodigoBarras(DocumentoCobranca documento)
    {
        string codigoDoBanco = documento.NumeroBanco.Split('-')[0];
        int numeroMoeda = 9;
        decimal valorDocumento = documento.ValorDocumento;
        int fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
        // The value is formatted with two decimals, then ',' and '.' are removed and it is padded
        // to 10 digits: 1234.50 becomes "1,234.50", then "123450", then "0000123450".
        string valorCobrado = valorDocumento.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
        string campoLivore = ObterCampoLivreDoParaCodigoDeBarras(documento);

        // Bank code (3) + currency (1) + due-date factor + value (10) + free field (25); with a
        // 4-digit factor this is 43 characters, which the Substring(4, 39) below requires.
        string codigoSemDigitoDeBarras = codigoDoBanco + numeroMoeda + fatorVencimento + valorCobrado + campoLivore;

        int resto = _moduloDeCalculo.ObterRestoDoCalculoModulo11(codigoSemDigitoDeBarras);
        List<string> listaDeRestosPermitidos = new() { "0", "1", "10" };
        // A modulo-11 remainder of 0, 1 or 10 gives the digit 1; otherwise the digit is 11 minus
        // the remainder, so a remainder of 4 gives 7.
        string resultadoCalculo = listaDeRestosPermitidos.Contains(resto.ToString()) ? NumeroUm.ToString() : (NumeroOnze - resto).ToString();
        // The general check digit is inserted at position 4, giving the 44-character barcode.
        string codigoBarras = codigoSemDigitoDeBarras[..4] + resultadoCalculo + codigoSemDigitoDeBarras.Substring(4, 39);
        return codigoBarras;
    }

    private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
    {
        IPropriedadeDaLicenca propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;

        //Campo Livre: Agencia(4) + Convenio(10) + NossoNumero(11)
        int maxDigitosAgencia = propriedadeDaLicenca.AgenciaMascara.RemovaSimbolos().Length;
        // Takes the agency number before '-', fits it to the mask's digit length, then trims zeros
        // and refits it to exactly 4 digits: "123-4" with a 5-digit mask gives "00123", then
        // "123", then "0123".
        string agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(maxDigitosAgencia, '0')[..maxDigitosAgencia];
        agencia = agencia.TrimStart('0').PadLeft(4, '0')[..4];

        // Values longer than 10 digits after trimming zeros keep only their leftmost 10.
        string convenio = documento.CodigoConvenio.TrimStart('0').PadLeft(10, '0')[..10];

        // The check digit is kept because symbols are only stripped, and the result is padded to
        // 11 digits with the leftmost 11 kept.
        string nossoNumero = documento.NossoNumero.RemovaSimbolos().TrimStart('0').PadLeft(NumeroOnze, '0')[..NumeroOnze];

        return agencia + convenio + nossoNumero;
    }

    /// <summary>
    /// Block 1 is bank code + 9 + free-field characters 0–4 (9 characters), while blocks 2 and 3
    /// are free-field characters 5–14 and 15–24. Each block gets a modulo-10 digit, and the result
    /// reads "AAAAA.AAAAD BBBBB.BBBBBD CCCCC.CCCCCD K FFFFVVVVVVVVVV".
    /// </summary>
    private string CalcularLinhaDigitável(DocumentoCobranca documento)
    {
        string campoLivreDoCodigoDeBarras = ObterCampoLivreDoParaCodigoDeBarras(documento);
        string codigoDoBanco = documento.NumeroBanco.Split('-')[0];
        const int moeda = 9;

        //Bloco 1
        string bloco1 = codigoDoBanco + moeda + campoLivreDoCodigoDeBarras[..5];
        int digitoBloco1 = _moduloDeCalculo.CalculaDigitoModulo10(bloco1, true);

        //Bloco 2
        string bloco2 = campoLivreDoCodigoDeBarras.Substring(5, 10);
        int digitoBloco2 = _moduloDeCalculo.CalculaDigitoModulo10(bloco2, true);

        //Bloco 3
        string bloco3 = campoLivreDoCodigoDeBarras.Substring(15, 10);
        int digitoBloco3 = _moduloDeCalculo.CalculaDigitoModulo10(bloco3, true);

        // These pieces come from the barcode already stored on the document, so
        // CalcularCodigoBarras must run first.
        string digitoVerificadorGeral = documento.CodigoDeBarras.Substring(4, 1);
        string fatorVencimentoEValorDocumento = documento.CodigoDeBarras.Substring(5, 14);

        string linhadigitavel = bloco1[..5] + "." + bloco1.Substring(5, 4) + digitoBloco1;
        linhadigitavel += " " + bloco2[..5] + "." + bloco2.Substring(5, 5) + digitoBloco2;
        linhadigitavel += " " + bloco3[..5] + "." + bloco3.Substring(5, 5) + digitoBloco3;
        linhadigitavel += " " + digitoVerificadorGeral;
        linhadigitavel += " " + fatorVencimentoEValorDocumento;
        return linhadigitavel;
    }

    private string CalcularNossoNumero()
    {
        string proximoNossoNumero = ObterProximoNossoNumero();
        string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(2, '0');
        string concatenacao = carteira + proximoNossoNumero;
        int restoDoCalculo = _moduloDeCalculo.ObterRestoDoCalculoModulo11(concatenacao);
        int digitoVerificadorDoNossoNumero = NumeroOnze - restoDoCalculo;
        // Remainders of 0 and 1 give 11 and 10, which become 1; a remainder of 3 gives 8. The
        // result is "number-digit".
        digitoVerificadorDoNossoNumero = digitoVerificadorDoNossoNumero > 9 || digitoVerificadorDoNossoNumero == Zero ? NumeroUm : digitoVerificadorDoNossoNumero;

        return proximoNossoNumero + "-" + digitoVerificadorDoNossoNumero;
    }

    public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
    {
        // This is the mask length counted with its symbols, and it is used to split the stripped
        // nosso número below.
        int mascaraNossoNumero = LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length;
        using ImpressaoBoleto impressaoBoleto = new();
        ContaCorrenteCobranca.CalcularBoleto(documentosCobranca);
        Dictionary<string, string>? siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

        documentosCobranca.ForEach(d =>
        {
            // A positive financial discount replaces the discount value shown on the printed
            // boleto.
            if (d.DescontoFinanceiro > 0)
            {
                d.ValorDesconto = d.DescontoFinanceiro;
            }

            // On a dictionary, FirstOrDefault returns a default pair whose Value is null when no
            // key matches, so the original type is kept.
            d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
            d.ContaCorrenteCedente.NumeroDaAgencia = d.ContaCorrenteCedente.NumeroDaAgencia.TrimStart('0').PadLeft(4, '0');
            // Rebuilds the nosso número for display as the first mask-length characters of the
            // stripped value, then '-', then the next character.
            string c = d.NossoNumero?.RemovaSimbolos()?[..mascaraNossoNumero]
                       + "-" + d.NossoNumero?.RemovaSimbolos().Substring(mascaraNossoNumero, 1);
            d.NossoNumero = c;
            d.LocalPagamento = string.IsNullOrEmpty(d.LocalPagamento) ? "Pagável em qualquer banco, mesmo após o vencimento" : d.LocalPagamento;
        });
        return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
    }
}
