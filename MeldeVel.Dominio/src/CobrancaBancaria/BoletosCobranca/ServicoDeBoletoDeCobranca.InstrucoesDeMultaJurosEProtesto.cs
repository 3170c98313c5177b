/*
 * Works out the fine, interest and protest instructions that a billing document carries onto the
 * boleto and into the remittance file, along with the document value, our-number, digitable line
 * and debit data. Instrucoes takes the contract's fine and interest rates, or positive
 * per-document user-field values, and writes percentages and amounts onto the DocumentoCobranca.
 * AtribuirImagemMultaJurosEmPercentual reads those percentages and the document value to build
 * Mensagem entries, and AtribuirImagemProtesto adds the protest entry. Every Mensagem takes its
 * Codigo and Ordem from the current size of documentoDeCobranca.Mensagens, so the order of these
 * calls sets the numbering. The NaoGerarMensagem flags are set once a message is added, so the
 * same message is not built twice.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Runs only for contracts with the fine in percent. It appends up to two messages: both
        /// fine and interest, only the fine, or only the interest, depending on the suppression
        /// flags. If both flags end up true, nothing is added.
        /// </summary>
        private void AtribuirImagemMultaJurosEmPercentual(
              IContaCorrenteCobranca conta,
              DocumentoCobranca documentoDeCobranca,
              ContratoBancario contrato)
        {
            if (!contrato.MultaEmPercentual) return;
            var ehSafra = _servicoDeContratoBancario.EhSafra(conta.Banco);
            var ehBradesco = _servicoDeContratoBancario.EhBradesco(conta.Banco);
            documentoDeCobranca.NaoGerarMensagemMulta = !contrato.MensagemDeMulta;
            documentoDeCobranca.NaoGerarMensagemJuros = !contrato.MensagemDeJuros;
            var aplicarMulta = contrato.AplicarMultaAposDiaDoVencimento;
            // The start date is the due date plus the contract's days. For example, due 10/03/2024
            // with 2 days gives 12/03/2024. With zero or negative days the text shows the due
            // date, while mensagemMulta.Data still holds the shifted date.
            var dataInicioMulta = documentoDeCobranca.DataVencimento.AddDays(aplicarMulta);
            var diasInvalidos = dataInicioMulta.ToString("dd/MM/yyyy");

            var dataMulta = contrato.AplicarMultaAposDiaDoVencimento > 0 ?
                diasInvalidos : documentoDeCobranca.DataVencimento.ToString("dd/MM/yyyy");

            // The prefix threshold is 0 days for Safra and 1 for other banks. With 1 day
            // configured, Bradesco gets "Apos " because 1 > 1 is false, while Safra gets "A partir
            // de " because 1 > 0.
            decimal diasMinimosParaIniciarCobranca = ehSafra ? 0 : 1;
            //A partir de || apos
            var prefixo = ObterPrefixoDaInstrucaoDeMultaOuJuros(contrato, contrato.AplicarMultaAposDiaDoVencimento, diasMinimosParaIniciarCobranca);

            var aplicarJuros = contrato.AplicarJurosAposDiaDoVencimento;
            var dataInicioJuros = documentoDeCobranca.DataVencimento.AddDays(aplicarJuros);
            var diasInvalidoJuros = dataInicioJuros.ToString("dd/MM/yyyy");

            var dataJuros = contrato.AplicarJurosAposDiaDoVencimento > 0 ?
                diasInvalidoJuros : documentoDeCobranca.DataVencimento.ToString("dd/MM/yyyy");

            var prefixoJuros = ObterPrefixoDaInstrucaoDeMultaOuJuros(contrato, contrato.AplicarJurosAposDiaDoVencimento, diasMinimosParaIniciarCobranca);

            // Only the label depends on UsarTaxaJurosMensal. The amount below is always the
            // percentage times the document value.
            var tipoJuros = contrato.UsarTaxaJurosMensal ? " ao mês" : " ao dia";
            var tipoJurosOuMora = ehBradesco ? "Mora" : "Juros";
            var mensagemJuros = new Mensagem() { DestinoEnum = DestinoMensagenEnum.BoletoERemessa, TipoEnum = TipoMensagemEnum.Juros };
            var mensagemMulta = new Mensagem() { DestinoEnum = DestinoMensagenEnum.BoletoERemessa, TipoEnum = TipoMensagemEnum.Multa };
            // A zero or negative percentage suppresses that message even when the contract asks
            // for it.
            if (documentoDeCobranca.PercentualMultaAtraso <= 0) documentoDeCobranca.NaoGerarMensagemMulta = true;
            if (documentoDeCobranca.PercentualJurosDiaAtraso <= 0) documentoDeCobranca.NaoGerarMensagemJuros = true;

            // The amount is the percentage divided by 100, times the document value. For example,
            // 2% of 1234.56 is 24.6912, rounded to 24.69 for most banks. Safra keeps 24.6912 and
            // formats it without rounding.
            var multa = ehSafra ? (documentoDeCobranca.PercentualMultaAtraso / 100) * documentoDeCobranca.ValorDocumento :
                Math.Round((documentoDeCobranca.PercentualMultaAtraso / 100) * documentoDeCobranca.ValorDocumento, 2);

            var juros = ehSafra ?
                (documentoDeCobranca.PercentualJurosDiaAtraso / 100) * documentoDeCobranca.ValorDocumento :
                Math.Round((documentoDeCobranca.PercentualJurosDiaAtraso / 100) * documentoDeCobranca.ValorDocumento, 2);

            var valorDoJuros = FormatarValoresParaMensagem(ehSafra, documentoDeCobranca.PercentualJurosDiaAtraso);
            var juroFormatado = FormatarValoresParaMensagem(ehSafra, juros);
            var valorDaMulta = FormatarValoresParaMensagem(ehSafra, documentoDeCobranca.PercentualMultaAtraso);
            var multaFormatada = FormatarValoresParaMensagem(ehSafra, multa);
            // With both messages enabled, interest is added before the fine. With n existing
            // messages, interest gets Codigo/Ordem n+1 and the fine gets n+2.
            if (!documentoDeCobranca.NaoGerarMensagemMulta && !documentoDeCobranca.NaoGerarMensagemJuros)
            {
                var mensagemRemessaJuros = contrato.ExibirPercentualDeJurosEMultaNoBoleto ?
                            $"<b>{prefixoJuros}{dataJuros} cobrar {tipoJurosOuMora} de {valorDoJuros}% no valor de R$ {juroFormatado} {tipoJuros}</b>" :
                            $"<b>{prefixoJuros}{dataJuros} cobrar {tipoJurosOuMora} de R$ {juroFormatado} {tipoJuros}</b>";

                var mensagemRemessaMulta = contrato.ExibirPercentualDeJurosEMultaNoBoleto ?
                         $"<b>{prefixo}{dataMulta} cobrar Multa de {valorDaMulta}% no valor de R$ {multaFormatada} </b>" :
                         $"<b>{prefixo}{dataMulta} cobrar Multa de R$ {multaFormatada} </b>";

                documentoDeCobranca.NaoGerarMensagemMulta = true;
                documentoDeCobranca.NaoGerarMensagemJuros = true;

                mensagemJuros.Descricao = mensagemRemessaJuros;
                mensagemJuros.Percentual = documentoDeCobranca.PercentualJurosDiaAtraso;
                mensagemJuros.Valor = juros;
                mensagemJuros.CodigoInstrucao = contrato.UsarTaxaJurosMensal ? TipoJurosPorAtrasoEnum.TaxaMensal.To<int>().ToString() : TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString();
                mensagemJuros.Data = dataInicioJuros;
                // Count is read before Add, so Codigo and Ordem equal the 1-based position the
                // message is about to take.
                mensagemJuros.Codigo = documentoDeCobranca.Mensagens.Count + 1;
                mensagemJuros.Ordem = documentoDeCobranca.Mensagens.Count + 1;
                mensagemJuros.DiasAplicar = contrato.AplicarJurosAposDiaDoVencimento;
                mensagemJuros.GerarMensagem = contrato.MensagemDeJuros;
                documentoDeCobranca.Mensagens.Add(mensagemJuros);

                mensagemMulta.Descricao = mensagemRemessaMulta;
                mensagemMulta.CodigoInstrucao = TipoMultaEnum.Percentual.To<int>().ToString();
                mensagemMulta.Data = dataInicioMulta;
                mensagemMulta.Percentual = documentoDeCobranca.PercentualMultaAtraso;
                mensagemMulta.Valor = multa;
                mensagemMulta.Codigo = documentoDeCobranca.Mensagens.Count + 1;
                mensagemMulta.Ordem = documentoDeCobranca.Mensagens.Count + 1;
                mensagemMulta.DiasAplicar = contrato.AplicarMultaAposDiaDoVencimento;
                mensagemMulta.GerarMensagem = contrato.MensagemDeMulta;
                documentoDeCobranca.Mensagens.Add(mensagemMulta);
            }

            // This block is reached with the fine flag still false only if the interest message
            // was suppressed, so only the fine is added here.
            if (!documentoDeCobranca.NaoGerarMensagemMulta)
            {
                var mensagemRemessaMulta = contrato.ExibirPercentualDeJurosEMultaNoBoleto ?
                         $"<b>{prefixo}{dataMulta} cobrar Multa de {valorDaMulta}% no valor de R$ {multaFormatada}</b>" :
                         $"<b>{prefixo}{dataMulta} cobrar Multa de R$ {multaFormatada}</b>";

                documentoDeCobranca.NaoGerarMensagemMulta = true;
                mensagemMulta.Descricao = mensagemRemessaMulta;
                mensagemMulta.CodigoInstrucao = TipoMultaEnum.Percentual.To<int>().ToString();
                mensagemMulta.Data = dataInicioMulta;
                mensagemMulta.Percentual = documentoDeCobranca.PercentualMultaAtraso;
                mensagemMulta.Valor = multa;
                mensagemMulta.Codigo = documentoDeCobranca.Mensagens.Count + 1;
                mensagemMulta.Ordem = documentoDeCobranca.Mensagens.Count + 1;
                mensagemMulta.DiasAplicar = contrato.AplicarMultaAposDiaDoVencimento;
                mensagemMulta.GerarMensagem = contrato.MensagemDeMulta;
                documentoDeCobranca.Mensagens.Add(mensagemMulta);
            }
            else
            {
                // Returns when both messages were suppressed or were already added together above.
                if (documentoDeCobranca.NaoGerarMensagemJuros) return;
                var mensagemRemessaJuros = contrato.ExibirPercentualDeJurosEMultaNoBoleto ?
                             $"<b>{prefixoJuros}{dataJuros} cobrar {tipoJurosOuMora} de {valorDoJuros}% no valor de R$ {juroFormatado} {tipoJuros}</b>" :
                             $"<b>{prefixoJuros}{dataJuros} cobrar {tipoJurosOuMora} de R$ {juroFormatado} {tipoJuros}</b>";

                documentoDeCobranca.NaoGerarMensagemJuros = true;
                mensagemJuros.Descricao = mensagemRemessaJuros;
                mensagemJuros.CodigoInstrucao = contrato.UsarTaxaJurosMensal ? TipoJurosPorAtrasoEnum.TaxaMensal.To<int>().ToString() : TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString();
                mensagemJuros.Data = dataInicioJuros;
                mensagemJuros.Percentual = documentoDeCobranca.PercentualJurosDiaAtraso;
                mensagemJuros.Valor = juros;
                mensagemJuros.Codigo = documentoDeCobranca.Mensagens.Count + 1;
                mensagemJuros.Ordem = documentoDeCobranca.Mensagens.Count + 1;
                mensagemJuros.DiasAplicar = contrato.AplicarJurosAposDiaDoVencimento;
                mensagemJuros.GerarMensagem = contrato.MensagemDeJuros;
                documentoDeCobranca.Mensagens.Add(mensagemJuros);
            }
        }

        /// <summary>
        /// A custom prefix from the contract wins and gets a trailing space. Otherwise the number
        /// of days chooses between the two fixed prefixes.
        /// </summary>
        private static string ObterPrefixoDaInstrucaoDeMultaOuJuros(ContratoBancario contrato,
            int diasParaAplicar, decimal diasMinimosParaIniciarCobranca)
        {
            var prefixoPorCampoCustomizado = ObterPrefixoPersonalizadoDasInstrucoesDeMultaEJuros(contrato);
            if (!string.IsNullOrEmpty(prefixoPorCampoCustomizado))
                return $"{prefixoPorCampoCustomizado} ";

            return (decimal)diasParaAplicar > diasMinimosParaIniciarCobranca ? "A partir de " : "Apos ";
        }

        /// <summary>
        /// Matches the custom field by trimmed, case-insensitive description. Returns null when the
        /// contract has no custom fields, no field matches, or the match has no Valor. A blank
        /// Valor becomes an empty string, which the caller treats as absent.
        /// </summary>
        private static string ObterPrefixoPersonalizadoDasInstrucoesDeMultaEJuros(ContratoBancario contrato)
        {
            var campoCustomizadoPrefixoMultaJuros = contrato.CampoCustomizados?.FirstOrDefault(x =>
               x.Descricao?.Trim().ToUpper() == NomeCampoPrefixoInstrucoesMultaJuros.ToUpper());

            return campoCustomizadoPrefixoMultaJuros?.Valor?.Trim();
        }

        /// <summary>
        /// Non-Safra values use the "N2" format, which follows the current culture's separators and
        /// rounds to two decimals.
        /// </summary>
        private string FormatarValoresParaMensagem(bool ehBancoSafra, decimal valor)
        {
            return ehBancoSafra ? valor.FormatarSemArredondar() : valor.ToString("N2");
        }

        /// <summary>
        /// Adds one protest message when the document asks for it. The default text reads
        /// "Protestar {n} dias/dias uteis após o vencimento". A non-blank custom field on the
        /// contract replaces that text with a rendered template.
        /// </summary>
        private void AtribuirImagemProtesto(
           DocumentoCobranca documentoDeCobranca,
           ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca,
            bool ehImpressao, EmpresaLocal empresaLocal)
        {
            if (!documentoDeCobranca.MensagemDeProtesto) return;
            // Business days versus calendar days select both the text word and the instruction
            // code.
            var validarSeEsNoIdStr = documentoDeCobranca.ProtestoDiasUteis ? "dias uteis" : "dias";
            var mensagem = new Mensagem
            {
                CodigoInstrucao = documentoDeCobranca.ProtestoDiasUteis ?
                TipoInstrucaoProtestoEnum.ProtestarDiasUteis.To<int>().ToString() :
                TipoInstrucaoProtestoEnum.ProtestarDiasCorridos.To<int>().ToString(),
                Codigo = documentoDeCobranca.Mensagens.Count + 1,
                Ordem = documentoDeCobranca.Mensagens.Count + 1,
                TipoEnum = TipoMensagemEnum.Protesto,
                DiasAplicar = documentoDeCobranca.DiasProtesto,
                Descricao = $"Protestar {documentoDeCobranca.DiasProtesto} {validarSeEsNoIdStr} após o vencimento",
                DestinoEnum = DestinoMensagenEnum.BoletoERemessa,
                GerarMensagem = documentoDeCobranca.MensagemDeProtesto
            };

            // Here the description is compared in upper case without trimming, so surrounding
            // spaces in the field name prevent a match.
            var campoCustomizadoMensagemDeProtesto = contrato.CampoCustomizados?.FirstOrDefault(x =>
              x.Descricao?.ToUpper() == NomeCampoMensagemProtesto.ToUpper());

            if (campoCustomizadoMensagemDeProtesto != null &&
                !string.IsNullOrEmpty(campoCustomizadoMensagemDeProtesto.Valor?.Trim()))
            {

                var template = campoCustomizadoMensagemDeProtesto.Valor?.Trim();

                // DataProtesto is set from the contract's ProtestarEmDias before the boleto is
                // handed to the template renderer.
                boletoDeCobranca.DataProtesto = boletoDeCobranca.DataVencimento.AddDays(contrato.ProtestarEmDias);

                mensagem.Descricao = ObterStringTemplateCampoContrato(
                    template, empresaLocal, boletoDeCobranca, ehImpressao);
            }
            // For remittance output, symbols and accents are stripped from whichever text was
            // chosen.
            if (EhRemessa)
                mensagem.Descricao = mensagem.Descricao.RemovaSimbolos().RemoverAcentos();
            documentoDeCobranca.Mensagens.Add(mensagem);
            // Marks the protest message as already generated.
            documentoDeCobranca.NaoGerarMensagemProtesto = true;
        }

        /// <summary>
        /// When the bank emits the boleto, advanced discount is off and a discount exists, the
        /// discount deadline becomes the due date.
        /// </summary>
        private void AtualizaDataDeDescontoQuandoBancoEmitirOBoleto(
          ContratoBancario contrato,
          BoletoDeCobranca boletoDeCobranca,
          DocumentoCobranca documentoDeCobranca)
        {
            var condicao = !contrato.HabilitarDescontoAvancado &&
                     contrato.BancoEmiteBoleto && boletoDeCobranca.Desconto != 0;

            if (condicao)
                documentoDeCobranca.DataLimiteDesconto = boletoDeCobranca.DataVencimento;
        }

        /// <summary>
        /// Resolves the protest settings for one partner under one contract. A partner-specific
        /// entry takes precedence over the contract defaults.
        /// </summary>
        private InstrucoesDeProtesto.InstrucaoDeProtesto ObterInstrucaoDeProtesto(
            ContratoBancario contrato,
            string parceiroCodigo, List<InstrucaoDeProtestoDoParceiro> instrucoesDeProtestoDoContrato)
        {

            var instrucoesDeProtestoDoParceiro = instrucoesDeProtestoDoContrato
                .Where(x => x.ContratoId == contrato.Codigo && x.ParceiroCodigo == parceiroCodigo).ToList();

            // Duplicate partner entries for the same contract are a configuration error and throw.
            if (instrucoesDeProtestoDoParceiro.Count > 1)
                throw new Exception("Foi encontrado mais de uma configuração de protesto para o parceiro : [{0}] no contrato [{1}] ".Fmt(parceiroCodigo, contrato.Codigo));

            // With no partner entry, the contract's own settings are used. The protest message is
            // turned off when the contract negativates, alone or together with protest.
            if (instrucoesDeProtestoDoParceiro.IsEmpty())
            {
                var ehNegativacao = contrato.TipoProtestoNegativacaoEnum == TipoProtestoNegativacaoEnum.Negativar ||
                                   contrato.TipoProtestoNegativacaoEnum == TipoProtestoNegativacaoEnum.ProtestarENegativar;

                return new InstrucoesDeProtesto.InstrucaoDeProtesto
                {
                    MensagemDeProtesto = contrato.MensagemDeProtesto && !ehNegativacao,
                    ProtestarEmDiaUtil = contrato.ProtestarEmDiasUteis,
                    Dias = contrato.ProtestarEmDias
                };
            }

            var instrucaoDeProtestoDoParceiro = instrucoesDeProtestoDoParceiro.Single();
            // The partner entry only points to a master protest instruction, which is looked up by
            // id.
            var instrucaoDeProtesto = _todasAsInstrucaoDeProtesto.ObterPor(instrucaoDeProtestoDoParceiro.InstrucaoProtestoId);
            // A "do not protest" instruction is returned as a new object that carries only that
            // flag. Otherwise the looked-up instruction is returned as is, including null when the
            // lookup finds nothing.
            if (instrucaoDeProtesto?.NaoProtesta ?? false)
            {
                return new InstrucoesDeProtesto.InstrucaoDeProtesto
                {
                    NaoProtesta = instrucaoDeProtesto.NaoProtesta
                };
            }
            return instrucaoDeProtesto;
        }

        /// <summary>
        /// Adds a DataInicioMulta field holding the due date plus the fine delay in dd/MM/yyyy, but
        /// only when the contract has a positive fine.
        /// </summary>
        private static void AdicionarCampoDataInicialMulta(ContratoBancario contrato,
            BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca)
        {
            if (contrato.Multa <= 0) return;

            var meuCampo = new MeusCampos { Nome = $"DataInicioMulta" };
            var dataInicioMulta = boletoDeCobranca.DataVencimento.AddDays(contrato.AplicarMultaAposDiaDoVencimento);

            meuCampo.Valor = dataInicioMulta.ToString("dd/MM/yyyy");
            documentoDeCobranca.MeusCampos.Add(meuCampo);
        }

        /// <summary>
        /// Sets the fine and interest percentages and amounts on the document, starting from the
        /// contract's rates.
        /// </summary>
        private void Instrucoes(ContratoBancario contrato, DocumentoCobranca documentoDeCobranca,
            IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca,
            List<DocumentoDoSap> documentosDoSap, List<LancamentoContabil> lamcamentosContabeis)
        {
            var multa = contrato.Multa;
            var juros = contrato.Juros;

            // Per-document overrides apply only when the contract allows them and this is not a
            // generation run. The SAP document matching type and id is checked first; the
            // accounting entry with the same transaction id is used only when no such document
            // exists.
            if (contrato.ConsiderarMultaJurosDoDocumento && !EhGeracao)
            {
                var documentoJurosMulta = documentosDoSap.FirstOrDefault(x => x.DocumentoTipo == boletoDeCobranca.TipoDoObjetoDoSap
                   && x.DocumentoId == boletoDeCobranca.DocumentoId);

                if (documentoJurosMulta != null)
                {
                    // When no user field has this key, FirstOrDefault yields a pair with a null
                    // Value, so the emptiness check skips it.
                    var multaUsuario = documentoJurosMulta.CamposDeUsuario.FirstOrDefault(x => x.Key == CampoUsuarioMultaDocumento);

                    if (!string.IsNullOrEmpty(multaUsuario.Value?.ToString()))
                    {
                        // Convert.ToDecimal parses text with the current culture and throws on
                        // non-numeric text. Only positive results replace the contract rate.
                        var multaConvertida = Convert.ToDecimal(multaUsuario.Value?.ToString().Trim() ?? "0");
                        if (multaConvertida > 0)
                        {
                            multa = multaConvertida;
                        }
                    }

                    var jurosUsuario = documentoJurosMulta.CamposDeUsuario.FirstOrDefault(x => x.Key == CampoUsuarioJurosDocumento);

                    if (!string.IsNullOrEmpty(jurosUsuario.Value?.ToString()))
                    {
                        var jurosConvertido = Convert.ToDecimal(jurosUsuario.Value ?? "0");
                        if (jurosConvertido > 0)
                        {
                            juros = jurosConvertido;
                        }
                    }
                }
                else
                {
                    // The accounting entry is matched by TransacaoId against the boleto's
                    // DocumentoId.
                    var documentoContabil = lamcamentosContabeis.FirstOrDefault(x => x.TransacaoId == boletoDeCobranca.DocumentoId);


                    if (documentoContabil != null)
                    {
                        var multaUsuario = documentoContabil.CamposDeUsuario.FirstOrDefault(x => x.Key == CampoUsuarioMultaDocumento);
                        if (!string.IsNullOrEmpty(multaUsuario.Value?.ToString()))
                        {
                            var multaConvertida = Convert.ToDecimal(multaUsuario.Value ?? "0");
                            if (multaConvertida > 0)
                            {
                                multa = multaConvertida;
                            }
                        }

                        var jurosUsuario = documentoContabil.CamposDeUsuario.FirstOrDefault(x => x.Key == CampoUsuarioJurosDocumento);

                        if (!string.IsNullOrEmpty(jurosUsuario.Value?.ToString()))
                        {
                            var jurosConvertido = Convert.ToDecimal(jurosUsuario.Value ?? "0");
                            if (jurosConvertido > 0)
                            {
                                juros = jurosConvertido;
                            }
                        }
                    }


                }
            }

            // For Sicoob with a monthly rate, only the fine amount and both percentages are
            // written. ValorJurosDiaAtraso is left unchanged, and the method returns.
            if (_servicoDeContratoBancario.EhBancoSicoob(contaCorrente.BancoNumero)
                && contrato.UsarTaxaJurosMensal)
            {
                documentoDeCobranca.ValorMultaAtraso = (multa * documentoDeCobranca.ValorDocumento) / 100;
                documentoDeCobranca.PercentualMultaAtraso = multa;
                documentoDeCobranca.PercentualJurosDiaAtraso = juros;
                return;
            }

            // Percent contracts turn rates into amounts against the document value. For example,
            // 2% fine and 0.033% interest on 500.00 give 10.00 and 0.165, without rounding here.
            if (contrato.MultaEmPercentual)
            {
                documentoDeCobranca.ValorMultaAtraso = (multa * documentoDeCobranca.ValorDocumento) / 100;
                documentoDeCobranca.ValorJurosDiaAtraso = (juros * documentoDeCobranca.ValorDocumento) / 100;
                documentoDeCobranca.PercentualMultaAtraso = multa;
                documentoDeCobranca.PercentualJurosDiaAtraso = juros;
            }
            else
            {
                // Fixed-amount contracts store the same number as both percentage and amount.
                documentoDeCobranca.PercentualMultaAtraso = multa;
                documentoDeCobranca.PercentualJurosDiaAtraso = juros;
                documentoDeCobranca.ValorMultaAtraso = multa;
                documentoDeCobranca.ValorJurosDiaAtraso = juros;
            }
        }

        /// <summary>
        /// Sets ValorDocumento from the boleto. For foreign-currency boletos it records the
        /// currency quantity and code instead.
        /// </summary>
        private void VerificaBoletoComMoedaEstrangeira(BoletoDeCobranca boletoDeCobranca,
            DocumentoCobranca documentoDeCobranca,
            EmpresaLocal empresaLocal,
            IContaCorrenteCobranca contaCorrente)
        {
            if (boletoDeCobranca.MoedaEstrangeira)
            {
                documentoDeCobranca.QuantidadeMoeda = boletoDeCobranca.ValorDocumento;
                documentoDeCobranca.Moeda = boletoDeCobranca.MoedaDoBoleto;
                // Conversion to reais happens only for Itaú and only for non-manual accounting
                // entries. In other foreign-currency cases ValorDocumento is not assigned here.
                if (!_servicoDeContratoBancario.EhBancoItau(contaCorrente.Banco) || boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                    return;
                var idsDoDocumento = new IdDoDocumento
                {
                    DocumentoId = boletoDeCobranca.DocumentoId,
                    TipoDoDocumento = boletoDeCobranca.TipoDeDocumento
                };

                // The exchange rate comes from the SAP document. If that document is missing, the
                // method throws.
                var documentosDosParceirosBoleto = _todosOsDocumentosDoSap.ObterPor(empresaLocal, idsDoDocumento);

                if (documentosDosParceirosBoleto == null)
                    throw new Exception($"Documento de DocEntry [{boletoDeCobranca.DocumentoId}] do Tipo [{boletoDeCobranca.TipoDeDocumentoEnum.GetDescription()}] da empresa [{empresaLocal.BancoDeDados}], não encontrado!");


                // For example, 100.00 units at rate 5.4321 give 543.21.
                documentoDeCobranca.ValorDocumento = Math.Round(documentosDosParceirosBoleto.TaxaMoeda * boletoDeCobranca.ValorDocumento, 2);
                return;
            }

            documentoDeCobranca.ValorDocumento = boletoDeCobranca.ValorDocumento;
        }

        private void VerificaLinhaDigitavelNaoEstaVazia(BoletoDeCobranca boletoDeCobranca,
           DocumentoCobranca documentoDeCobranca)
        {
            // An empty digitable line leaves the document's current value in place.
            if (!string.IsNullOrEmpty(boletoDeCobranca.LinhaDigitavel))
                documentoDeCobranca.LinhaDigitavel = boletoDeCobranca.LinhaDigitavel;
        }

        private void VerificaNossoNumeroNaoEstaVazio(IContaCorrenteCobranca contaCorrente,
            BoletoDeCobranca boletoDeCobranca,
            DocumentoCobranca documentoDeCobranca, ContratoBancario contrato)
        {
            // An empty our-number leaves the document's current value in place.
            if (string.IsNullOrEmpty(boletoDeCobranca.NossoNumero))
                return;

            documentoDeCobranca.NossoNumero = ObterNossoNumero(contaCorrente, boletoDeCobranca.NossoNumero, contrato);
        }

        /// <summary>
        /// Santander keeps the number as given.
        /// </summary>
        private string ObterNossoNumero(IContaCorrenteCobranca contaCorrente,
                string nossoNumero,
            ContratoBancario contrato)
        {
            if (_servicoDeContratoBancario.EhSantander(contaCorrente.Banco))
            {
                return nossoNumero;
            }

            // Daycoval contracts not licensed by the bank drop the last character, so "123456"
            // becomes "12345". The caller guarantees the string is non-empty.
            if (_servicoDeContratoBancario.EhBancoDaycoval(contaCorrente.Banco)
                && contrato.OrigemDaLicencaEnum != OrigemDaLicencaDoContratoEnum.OrigemBanco)
            {
                nossoNumero = nossoNumero.Substring(0, nossoNumero.Length - 1);
                return nossoNumero;
            }

            return nossoNumero;
        }
        /// <summary>
        /// Fills in the payer's account for debit only when the remittance layout name contains the
        /// debit suffix, compared in upper case. A null contract or blank layout returns without
        /// changes.
        /// </summary>
        private void ObterAgenciaEContaParaDebito(
         ContratoBancario contrato,
         BoletoDeCobranca boletoDeCobranca,
         DocumentoCobranca documentoDeCobranca,
         IContaCorrenteCobranca contaCorrente,
         Parceiro parceiro)
        {
            if (string.IsNullOrEmpty(contrato?.LayoutDeRemessa)
                || !contrato.LayoutDeRemessa.Trim().ToUpper().Contains(SufixoLayoutDebito))
                return;

            PreencherContaCorrenteSacado(contrato, boletoDeCobranca, documentoDeCobranca, contaCorrente, parceiro);
        }
    }
}
