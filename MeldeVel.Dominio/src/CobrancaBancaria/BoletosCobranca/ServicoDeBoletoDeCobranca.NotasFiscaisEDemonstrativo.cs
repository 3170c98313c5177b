/*
 * Fills a collection document, in place, from a boleto: its invoice list, its demonstrativo text,
 * an optional bank message and late-fee messages. Invoice data comes from the boleto or its
 * installments when both access key and number are stored. Otherwise it comes from the fiscal data
 * service, one lookup per boleto or one batched lookup for grouped installments.
 * VerificaNumeroDeNota appends to whatever Demonstrativo already holds, so text written earlier,
 * such as by BoletosComComentarios, ends up above the invoice-number list. The late-fee part
 * creates juros and multa messages in money amounts, guided by flags on the document that start
 * from contract switches and are cleared when the amounts are zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DadosFiscais;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
  public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
  {
    /// <summary>
    /// Does nothing unless the company uses at least one of the three fiscal options. Grouped
    /// boletos get one invoice entry per installment; otherwise a single entry comes from the
    /// boleto itself.
    /// </summary>
    private void PreencherDadosNfeSeNecessario(BoletoDeCobranca boletoDeCobranca,
      EmpresaLocal empresaLocal,
      DocumentoCobranca documentoDeCobranca)
    {
      if (!empresaLocal.UsaTaxNfse && !empresaLocal.UsaTaxNfe && !empresaLocal.UsarNfeTerceiro)
        return;

      if (boletoDeCobranca.ParcelasAgrupadas)
      {
        // Only installments lacking a stored key or number are sent to the batched lookup. The
        // loop below still visits every installment, and those with stored data use their own
        // values.
        var parcelasCandidatas = boletoDeCobranca.Parcelas.Where(parcela => !PossuiDadosFiscaisGravados(parcela.ChaveAcesso, parcela.NumeroNota)).ToList();
        var dadosFiscaisPorDocumento = _servicoDeDadosFiscais.ObterDadosFiscaisPorDocumentos(
          empresaLocal,
          parcelasCandidatas);

        boletoDeCobranca.Parcelas.ForEach(parcela =>
          AdicionarNotaFiscalDaParcela(parcela, dadosFiscaisPorDocumento, documentoDeCobranca));
      }
      else
      {
        AdicionarNotaFiscalDoBoleto(boletoDeCobranca, empresaLocal, documentoDeCobranca);
      }
    }

    /// <summary>
    /// The model code, upper-cased, is checked against ModelosNfe to pick between the NF-e and
    /// NFS-e lists, and the same flag is passed to the lookup; a null code is compared as an empty
    /// string.
    /// </summary>
    private void AdicionarNotaFiscalDoBoleto(
      BoletoDeCobranca boletoDeCobranca,
      EmpresaLocal empresaLocal,
      DocumentoCobranca documentoDeCobranca)
    {
      var eNotaFiscal = _servicoDeDanfeXml.ModelosNfe.Contains(boletoDeCobranca.CodigoModeloDaNota?.ToUpper() ?? "");
      var listaNotaFiscal = eNotaFiscal
        ? documentoDeCobranca.NotasFiscais
        : documentoDeCobranca.NotasFiscaisNfse;

      if (PossuiDadosFiscaisGravados(boletoDeCobranca.ChaveAcesso, boletoDeCobranca.NumeroNota))
      {
        AdicionarNotaFiscal(listaNotaFiscal, CriarNotaFiscal(boletoDeCobranca.ChaveAcesso, boletoDeCobranca.DataEmissao,
          boletoDeCobranca.ValorNota, boletoDeCobranca.NumeroNota, boletoDeCobranca.SerieNota,
          boletoDeCobranca.StatusNota));
      }
      else
      {
        var dadosDoAddonFiscal = _servicoDeDadosFiscais.ObterDadosFiscaisPorDocumento(
          empresaLocal,
          boletoDeCobranca.TipoDoObjetoDoSap,
          boletoDeCobranca.DocumentoId,
          eNotaFiscal);

        // When the fiscal service finds nothing for the document, no invoice is added and the
        // lists stay unchanged.
        if (dadosDoAddonFiscal == null)
          return;

        AdicionarNotaFiscal(listaNotaFiscal, CriarNotaFiscal(dadosDoAddonFiscal.ChaveAcesso,
          dadosDoAddonFiscal.DataEmissao,
          dadosDoAddonFiscal.ValorNota,
          ObterNumeroDaNota(dadosDoAddonFiscal, boletoDeCobranca.SerialDaNf),
          dadosDoAddonFiscal.Serie, dadosDoAddonFiscal.StatusNota));
      }
    }

    private static void AdicionarNotaFiscalDaParcela(
      BoletoDeCobrancaParcela parcela,
      Dictionary<(string tipoDoObjetoDoSap, int documentoId), DadosFiscaisDocumento> dadosFiscaisPorDocumento,
      DocumentoCobranca documentoDeCobranca)
    {
      // Unlike the boleto path, the list here depends on whether the installment carries an NFS-e
      // number, not on a model code.
      var listaNotaFiscal = !string.IsNullOrEmpty(parcela.NumeroNfse)
        ? documentoDeCobranca.NotasFiscaisNfse
        : documentoDeCobranca.NotasFiscais;

      if (PossuiDadosFiscaisGravados(parcela.ChaveAcesso, parcela.NumeroNota))
      {
        AdicionarNotaFiscal(listaNotaFiscal,
          CriarNotaFiscal(parcela.ChaveAcesso, parcela.DataEmissao, parcela.ValorNota, parcela.NumeroNota,
            parcela.SerieNota, parcela.StatusNota));
      }
      else
      {
        // The key is built from the object type's ToString form and the document id. Installments
        // absent from the batched result are skipped silently.
        if (!dadosFiscaisPorDocumento.TryGetValue((parcela.TipoDoObjetoDoSap.ToString(), parcela.DocumentoId), out var dadosDoAddonFiscal))
          return;

        AdicionarNotaFiscal(listaNotaFiscal, CriarNotaFiscal(dadosDoAddonFiscal.ChaveAcesso,
          dadosDoAddonFiscal.DataEmissao,
          dadosDoAddonFiscal.ValorNota,
          ObterNumeroDaNota(dadosDoAddonFiscal, parcela.SerialNota),
          dadosDoAddonFiscal.Serie, dadosDoAddonFiscal.StatusNota));
      }
    }

    /// <summary>
    /// Stored data counts only when both the key and the number are non-empty; either one alone
    /// sends the caller to the fiscal lookup.
    /// </summary>
    private static bool PossuiDadosFiscaisGravados(string chaveAcesso, string numeroNota)
    {
      return !string.IsNullOrEmpty(chaveAcesso) && !string.IsNullOrEmpty(numeroNota);
    }

    private static NotaFiscal CriarNotaFiscal(
      string chave,
      DateTime? dataEmissao,
      decimal valorNota,
      string numero,
      string serie,
      string statusNota)
    {
      // A missing issue date becomes default(DateTime), and every created invoice gets the same
      // TipoEmissao from the class member AcaoRemessaEntrada.
      return new NotaFiscal
      {
        DataEmissao = dataEmissao.GetValueOrDefault(),
        Numero = numero,
        Chave = chave,
        ValorNota = valorNota,
        StatusNota = statusNota,
        SerieStr = serie,
        TipoEmissao = AcaoRemessaEntrada
      };
    }

    /// <summary>
    /// Prefers the fiscal record's number and falls back to the document serial when that number is
    /// null or empty.
    /// </summary>
    private static string ObterNumeroDaNota(DadosFiscaisDocumento dadosDoAddonFiscal, string serialDoDocumento)
    {
      return string.IsNullOrEmpty(dadosDoAddonFiscal.Numero) ? serialDoDocumento : dadosDoAddonFiscal.Numero;
    }

    private static void AdicionarNotaFiscal(List<INotaFiscal> notasFiscais, NotaFiscal notaFiscal)
    {
      // Ordem is the 1-based position the invoice takes in its list: a list already holding 2
      // entries gives the new one Ordem 3. It must be set before Add for that count to hold.
      notaFiscal.Ordem = notasFiscais.Count + 1;
      notasFiscais.Add(notaFiscal);
    }

    /// <summary>
    /// Runs when the contract copies the invoice observation to the boleto or when the boleto is a
    /// service invoice. Underscores in both texts are replaced with a space.
    /// </summary>
    private void BoletosComComentarios(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
      DocumentoCobranca documentoDeCobranca)
    {
      if (!contrato.CopiarObservacaoDaNotaParaBoleto && !boletoDeCobranca.EhNotaFiscalTipoServico)
        return;

      const string quebraDeLinha = " ";

      var obs = documentoDeCobranca.Demonstrativo?.Replace("_", quebraDeLinha);
      var observacoes = boletoDeCobranca.Observacoes?.Replace("_", quebraDeLinha);

      // The two texts are joined with a newline. A null part becomes empty, so two nulls still
      // give a Demonstrativo of just "\n".
      documentoDeCobranca.Demonstrativo = $"{obs}\n{observacoes}";
    }

    /// <summary>
    /// Only acts when the contract asks for invoice numbers in the boleto body. The upper-cased
    /// header goes on its own line after any existing demonstrativo, and the numbers are added
    /// after it. For remessa output, symbols and accents are stripped. When the bank emits the
    /// boleto, the same text is also stored as a message with Codigo and Ordem -1, meant for both
    /// boleto and remessa.
    /// </summary>
    private void VerificaNumeroDeNota(ContratoBancario contrato,
      BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, DocumentoCobranca documentoDeCobranca)
    {
      if (!contrato.ImprimirNumeroNotaCorpoBoleto)
        return;

      var notaUpper = "Numero(s) da(s) Nota(s) e Parcela:".ToUpper();
      var demostrativo = string.IsNullOrEmpty(documentoDeCobranca.Demonstrativo)
        ? notaUpper
        : $"{documentoDeCobranca.Demonstrativo}\n{notaUpper}";

      demostrativo = ObterDemostrativoAgrupado(contrato, boletoDeCobranca, empresaLocal, demostrativo);

      if (EhRemessa)
        demostrativo = demostrativo.RemovaSimbolos().RemoverAcentos();

      documentoDeCobranca.Demonstrativo = demostrativo;

      if (!contrato.BancoEmiteBoleto)
        return;

      // Removes the contract's default demonstrativo and all line breaks. For example
      // "ABC\nNUMERO(S)... 100 1" with default "ABC" becomes "NUMERO(S)... 100 1".
      var textoNotaFiscal = string.IsNullOrEmpty(contrato.Demonstrativo)
        ? demostrativo
        : demostrativo.Replace(contrato.Demonstrativo, "").Replace("\r\n", "").Replace("\n", "");

      var linhaObservacao = new Mensagem
      { 
        Codigo = -1, 
        Ordem = -1,
        Descricao = textoNotaFiscal, 
        DestinoEnum = DestinoMensagenEnum.BoletoERemessa,
        TipoEnum = TipoMensagemEnum.Outras,
        GerarMensagem = contrato.BancoEmiteBoleto
      };

      if (EhRemessa)
        linhaObservacao.Descricao = linhaObservacao.Descricao.RemovaSimbolos().RemoverAcentos();

      documentoDeCobranca.Mensagens.Add(linhaObservacao);
    }

    /// <summary>
    /// For grouped boletos, installments are loaded from the repository when the list is empty, and
    /// the loaded list is kept on the boleto. Each installment number is added with ", " as
    /// separator: a header "H:" with serial 100 and installments 1 and 2 gives "H:, 100 1, 100 2".
    /// Ungrouped boletos add one number after two spaces.
    /// </summary>
    private string ObterDemostrativoAgrupado(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
      EmpresaLocal empresaLocal, string demostrativo)
    {
      if (boletoDeCobranca.ParcelasAgrupadas)
      {
        if (!boletoDeCobranca.Parcelas.Any())
          boletoDeCobranca.Parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoDeCobranca.Codigo);

        demostrativo = boletoDeCobranca.Parcelas.Aggregate(demostrativo,
          (demostrativoAtual, parcela) =>
            FormataDemostrativo(contrato, empresaLocal, demostrativoAtual, parcela, parcela.NumeroNfse));
      }
      else
      {
        demostrativo = FormataDemostrativo(contrato, boletoDeCobranca, empresaLocal, demostrativo);
      }

      return demostrativo;
    }

    private string FormataDemostrativo(ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
      EmpresaLocal empresaLocal, string demostrativo)
    {
      return $"{demostrativo}  {ObterNumeroDoDocumento(empresaLocal, contrato, boletoDeCobranca.SerialDaNf, boletoDeCobranca.TipoDeDocumento, boletoDeCobranca.DocumentoId, boletoDeCobranca.ParcelaId, boletoDeCobranca.NumeroNfse)}";
    }

    private string FormataDemostrativo(ContratoBancario contrato, EmpresaLocal empresaLocal,
      string demostrativo, BoletoDeCobrancaParcela parcela, string numeroNfse)
    {
      return $"{demostrativo}, {ObterNumeroDoDocumento(empresaLocal, contrato, parcela.SerialNota, parcela.TipoDocumento, parcela.DocumentoId, parcela.Parcela, numeroNfse)}";
    }

    /// <summary>
    /// Three rules, checked in order. In NFS-e mode with a non-empty NFS-e number, the result is
    /// "number installment", or just the number when the installment is 0. In custom mode, the
    /// result comes from the repository for the company, document and installment, with "documentId
    /// installment" as fallback. In every other case, including NFS-e mode with an empty number,
    /// the result is "serial installment", e.g. "123 2".
    /// </summary>
    private string ObterNumeroDoDocumento(EmpresaLocal empresaLocal, ContratoBancario contrato,
      string serialNota, int tipoDocumento, int documentoId, int parcela, string numeroNfse)
    {
      if (contrato.OrigemNrDocumentoEnum == OrigemNrDocumentoEnum.UsarNumeroNfse &&
          !string.IsNullOrEmpty(numeroNfse))
      {
        return parcela > 0 ? $"{numeroNfse} {parcela}" : numeroNfse ?? "";
      }

      if (contrato.OrigemNrDocumentoEnum == OrigemNrDocumentoEnum.UsarProcessoCustomizado)
      {
        var chaveDoDocumento = new IdDoDocumento
        { 
          DocumentoId = documentoId, 
          TipoDoDocumento = tipoDocumento
        };

        var numeroDeDocumentoCustomizado = _todosOsNumeroDeDocumentoCustomizado.ObterPor(empresaLocal, chaveDoDocumento, parcela);

        if (string.IsNullOrEmpty(numeroDeDocumentoCustomizado))
        {
          numeroDeDocumentoCustomizado = $"{documentoId} {parcela}";
        }

        return numeroDeDocumentoCustomizado;
      }

      return $"{serialNota} {parcela}";
    }

    private void VerificaSeEhFibraCorrespondenteItauRemessaCnab400(ContratoBancario contrato,
      IContaCorrenteCobranca contaCorrente, bool ehRemessa, DocumentoCobranca documentoDeCobranca)
    {
      // All four conditions must hold. Because && stops early, the layout and correspondent checks
      // only run for Itaú remessa.
      var correspondenteFibra = _servicoDeContratoBancario.EhBancoItau(contaCorrente.Banco)
                                && ehRemessa && _servicoDeContratoBancario.EhCnab400(contrato.LayoutDeRemessa)
                                && _servicoDeContratoBancario.EhFibraCorrespondenteItau(contaCorrente);
      if (correspondenteFibra)
      {
        InstrucaoFibraLayoutRemessa(contrato, documentoDeCobranca);
      }
    }

    private void InstrucaoFibraLayoutRemessa(ContratoBancario contrato,
      DocumentoCobranca documentoDeCobranca)
    {
      // The first instruction code depends only on whether the contract sets any protest days:
      // zero days gives "10", any other value gives "09".
      documentoDeCobranca.Instrucao1 = contrato.ProtestarEmDias == 0 ? "10" : "09";
    }

    /// <summary>
    /// Setting all three flags turns off the fine, interest and protest messages for this document.
    /// </summary>
    private void NaoGeraMensagemMultaJurosProtesto(DocumentoCobranca doc)
    {
      doc.NaoGerarMensagemMulta = true;
      doc.NaoGerarMensagemJuros = true;
      doc.NaoGerarMensagemProtesto = true;
    }

    private void AtribuirImagemMultaJuros(IContaCorrenteCobranca conta, DocumentoCobranca documentoDeCobranca,
      ContratoBancario contrato)
    {
      // Remessa output under a license from a file skips both the percentage and the value
      // variants.
      if (EhRemessa && contrato.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
        return;

      AtribuirImagemMultaJurosEmPercentual(conta, documentoDeCobranca, contrato);
      AtribuirImagemMultaJurosEmValor(conta, documentoDeCobranca, contrato);
    }

    private void AtribuirImagemMultaJurosEmValor(IContaCorrenteCobranca conta, DocumentoCobranca documentoDeCobranca,
      ContratoBancario contrato)
    {
      // This variant handles only contracts whose fine is not a percentage. The generate flags
      // start as the inverse of the contract's message switches.
      if (contrato.MultaEmPercentual)
        return;

      var safra = _servicoDeContratoBancario.EhSafra(conta.Banco);
      var bradesco = _servicoDeContratoBancario.EhBradesco(conta.Banco);

      documentoDeCobranca.NaoGerarMensagemMulta = !contrato.MensagemDeMulta;
      documentoDeCobranca.NaoGerarMensagemJuros = !contrato.MensagemDeJuros;

      var multa = contrato.AplicarMultaAposDiaDoVencimento;
      var dataApartirMulta = documentoDeCobranca.DataVencimento.AddDays(multa);
      var dtMultaFormatada = dataApartirMulta.ToString("dd/MM/yyyy");
      // The fine date is printed when fine days are above 0. The interest date below is printed
      // only when interest days are above 1; at 0 or 1 the text reads "o vencimento", while
      // msg.Data still holds the due date plus those days.
      var dataMulta = contrato.AplicarMultaAposDiaDoVencimento > 0 ? dtMultaFormatada : "o vencimento";
      // The value is 0 for Safra and 1 for other banks, and it is passed to both prefix calls, for
      // fine and for interest alike.
      var acumularValorPercentualMulta = safra ? 0m : 1m;
      var instrucaoMulta = ObterPrefixoDaInstrucaoDeMultaOuJuros(contrato,
        contrato.AplicarMultaAposDiaDoVencimento, acumularValorPercentualMulta);

      var juros = contrato.AplicarJurosAposDiaDoVencimento;
      var dataApartirJuros = documentoDeCobranca.DataVencimento.AddDays(juros);
      var dtJurosFormatada = dataApartirJuros.ToString("dd/MM/yyyy");
      var dataJuros = contrato.AplicarJurosAposDiaDoVencimento > 1 ? dtJurosFormatada : "o vencimento";
      var instrucaoJuros = ObterPrefixoDaInstrucaoDeMultaOuJuros(contrato,
        contrato.AplicarJurosAposDiaDoVencimento, acumularValorPercentualMulta);
      var textoMensagemAoMes = contrato.UsarTaxaJurosMensal ? " ao mês" : " ao dia";
      var tipoJuros = bradesco ? "Mora" : "Juros";

      var msg = new Mensagem
      {
        DestinoEnum = DestinoMensagenEnum.Boleto,
        TipoEnum = TipoMensagemEnum.Juros
      };

      var msg2 = new Mensagem
      {
        DestinoEnum = DestinoMensagenEnum.Boleto,
        TipoEnum = TipoMensagemEnum.Multa
      };

      // A zero or negative fine or daily interest on the document turns off that message even when
      // the contract enables it.
      if (documentoDeCobranca.ValorMultaAtraso <= 0)
        documentoDeCobranca.NaoGerarMensagemMulta = true;

      if (documentoDeCobranca.ValorJurosDiaAtraso <= 0)
        documentoDeCobranca.NaoGerarMensagemJuros = true;

      string formatarTextoMulta, formatarTextoJuros;

      // The amount is the contract rate as a percentage of the document value, rounded to 2
      // decimals except for Safra. For example, a 2% rate on 150.00 gives 3.00, and a 2.5% rate on
      // 99.99 gives 2.49975, rounded to 2.50.
      var calculoJuros = safra
        ? (contrato.Juros / 100) * documentoDeCobranca.ValorDocumento
        : decimal.Round((contrato.Juros / 100) * documentoDeCobranca.ValorDocumento, 2);

      var calculoMulta = safra
        ? (contrato.Multa / 100) * documentoDeCobranca.ValorDocumento
        : decimal.Round((contrato.Multa / 100) * documentoDeCobranca.ValorDocumento, 2);

      var textoDoJuros = FormatarValoresParaMensagem(safra, calculoJuros);
      var textoDaMulta = FormatarValoresParaMensagem(safra, calculoMulta);

      // When both messages are still enabled, interest is added before the fine, so with 3
      // existing messages interest gets Codigo and Ordem 4 and the fine gets 5. Each flag is set
      // to true once its message has been added.
      if (!documentoDeCobranca.NaoGerarMensagemMulta && !documentoDeCobranca.NaoGerarMensagemJuros)
      {
        // Bradesco wording says "Mora" instead of "Juros", and the period suffix comes from
        // UsarTaxaJurosMensal.
        formatarTextoJuros = $"<b>{instrucaoJuros}{dataJuros} cobrar {tipoJuros} de R$ {textoDoJuros} {textoMensagemAoMes}</b>";
        formatarTextoMulta = $"<b>{instrucaoMulta}{dataMulta} cobrar Multa de R$ {textoDaMulta}</b>";

        documentoDeCobranca.NaoGerarMensagemMulta = true;
        documentoDeCobranca.NaoGerarMensagemJuros = true;

        msg.Descricao = formatarTextoJuros;
        msg.CodigoInstrucao = contrato.UsarTaxaJurosMensal
          ? TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString()
          : TipoJurosPorAtrasoEnum.TaxaMensal.To<int>().ToString();
        msg.Data = dataApartirJuros;
        msg.Percentual = documentoDeCobranca.PercentualJurosDiaAtraso;
        msg.Valor = calculoJuros;
        msg.Codigo = documentoDeCobranca.Mensagens.Count + 1;
        msg.Ordem = documentoDeCobranca.Mensagens.Count + 1;
        msg.DiasAplicar = contrato.AplicarJurosAposDiaDoVencimento;
        msg.GerarMensagem = contrato.MensagemDeJuros;
        documentoDeCobranca.Mensagens.Add(msg);

        msg2.Descricao = formatarTextoMulta;
        msg2.CodigoInstrucao = TipoMultaEnum.ValorFixo.To<int>().ToString();
        msg2.Data = dataApartirMulta;
        msg2.Percentual = documentoDeCobranca.PercentualMultaAtraso;
        msg2.Valor = calculoMulta;
        msg2.Codigo = documentoDeCobranca.Mensagens.Count + 1;
        msg2.Ordem = documentoDeCobranca.Mensagens.Count + 1;
        msg2.DiasAplicar = contrato.AplicarMultaAposDiaDoVencimento;
        msg2.GerarMensagem = contrato.MensagemDeMulta;
        documentoDeCobranca.Mensagens.Add(msg2);
      }
      else if (!documentoDeCobranca.NaoGerarMensagemMulta)
      {
        formatarTextoMulta = $"<b>{instrucaoMulta}{dataMulta} cobrar Multa de R$ {textoDaMulta}</b>";
        documentoDeCobranca.NaoGerarMensagemMulta = true;

        msg2.Descricao = formatarTextoMulta;
        msg2.CodigoInstrucao = TipoMultaEnum.ValorFixo.To<int>().ToString();
        msg2.Percentual = documentoDeCobranca.PercentualMultaAtraso;
        msg2.Valor = calculoMulta;
        msg2.Codigo = documentoDeCobranca.Mensagens.Count + 1;
        msg2.Data = dataApartirMulta;
        msg2.Ordem = documentoDeCobranca.Mensagens.Count + 1;
        msg2.DiasAplicar = contrato.AplicarMultaAposDiaDoVencimento;
        msg2.GerarMensagem = contrato.MensagemDeMulta;
        documentoDeCobranca.Mensagens.Add(msg2);
      }
      else
      {
        // Reached when the fine is disabled; if interest is disabled too, no message is added at
        // all.
        if (documentoDeCobranca.NaoGerarMensagemJuros)
          return;

        formatarTextoJuros = $"<b>{instrucaoJuros}{dataJuros} cobrar {tipoJuros} de R$ {textoDoJuros} {textoMensagemAoMes}</b>";
        documentoDeCobranca.NaoGerarMensagemJuros = true;

        msg.Descricao = formatarTextoJuros;
        msg.CodigoInstrucao = contrato.UsarTaxaJurosMensal
          ? TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString()
          : TipoJurosPorAtrasoEnum.TaxaMensal.To<int>().ToString();
        msg.Data = dataApartirJuros;
        msg.Percentual = documentoDeCobranca.PercentualJurosDiaAtraso;
        msg.Valor = calculoJuros;
        msg.Codigo = documentoDeCobranca.Mensagens.Count + 1;
        msg.Ordem = documentoDeCobranca.Mensagens.Count + 1;
        msg.DiasAplicar = contrato.AplicarJurosAposDiaDoVencimento;
        msg.GerarMensagem = contrato.MensagemDeJuros;
        documentoDeCobranca.Mensagens.Add(msg);
      }
    }
  }
}
