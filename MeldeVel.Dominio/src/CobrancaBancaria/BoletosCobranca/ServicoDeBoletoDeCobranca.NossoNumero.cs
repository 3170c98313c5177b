/*
 * Sends boletos grouped with their fiscal documents by e-mail or WhatsApp, and keeps a generated
 * boleto's NossoNumero from repeating one already stored for its contract. The sending path
 * renders every boleto once and hands the manual accounting-entry and standalone types to their
 * own senders. For each remaining boleto it finds the rendered PDF and SAP document, sends it, and
 * records the outcome either inside a transaction or as an error entry. Progress goes through the
 * shared _progressoContador counter. The NossoNumero path checks for a duplicate, sets the
 * contract's next number from the stored maximum, and regenerates the boleto up to five times,
 * adjusting Santander CNAB400 numbers by length along the way.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns the failures collected from every sender. When ChamadoPeloServico is set,
        /// failures in the grouped loop go to LogDeErroServico instead of the returned list.
        /// </summary>
        private List<BoletoExcecao> EnviarBoletosAgrupadosComDanfe(EmpresaLocal empresaLocal, ParametroCobranca parametroCobranca,
            Dictionary<int, List<DocumentoOuParcela>> boletosComNota, List<BoletoDeCobranca> boletosDeCobranca,
            Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null, bool enviarPorWhatsApp = false)
        {
            // Filled by ObterBoletosParaImpressao and then passed to each sender, so it must exist
            // before the render call.
            var relatoriosModeloFatura = new List<RelatorioModeloFatura>();
            // Renders every boleto once up front. Each pair holds a boleto and its PDF stream, and
            // the loop below looks pairs up by Codigo.
            var impressoes = ObterBoletosParaImpressao(
                boletosDeCobranca,
                relatoriosModeloFatura,
                false,
                false);

            var excecaoEnvioBoletos = new List<BoletoExcecao>();
            // These two senders receive the whole list; their document types are then filtered out
            // below, so the grouped loop does not handle them.
            excecaoEnvioBoletos.AddRange(EnviarBoletosDeLancamentoContabil(empresaLocal, boletosDeCobranca,
                impressoes, relatoriosModeloFatura, progressoArgs, templateEmail, enviarPorWhatsApp));
            excecaoEnvioBoletos.AddRange(EnviarBoletosDeBoletoAvulso(empresaLocal, boletosDeCobranca, impressoes, relatoriosModeloFatura, progressoArgs, templateEmail, enviarPorWhatsApp));

            var tipoDeDocumentoParaNaoEnviar = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            // Example: boletos of types LancamentoContabilManual, BoletoAvulso and any other type
            // leave only the third. If all of them are excluded types, the method returns just the
            // two senders' failures.
            var boletosParaEnvioNotas = boletosDeCobranca
                .Where(b => !tipoDeDocumentoParaNaoEnviar.Contains(b.TipoDeDocumentoEnum))
                .ToList();

            if (!boletosParaEnvioNotas.Any())
                return excecaoEnvioBoletos;

            var boletosIdsNotas = boletosParaEnvioNotas.Select(b => b.Codigo).ToList();

            // Narrows the caller's map to the remaining boletos, so notes keyed by an
            // accounting-entry or standalone boleto code are neither fetched nor sent here.
            boletosComNota = boletosComNota
                .Where(x => boletosIdsNotas.Contains(x.Key))
                .ToDictionary(x => x.Key, x => x.Value);

            // Flattens the notes of all boletos into one id list, so the SAP documents come from a
            // single ObterPor call instead of one call per boleto.
            var idsNotas = boletosComNota.Values.SelectMany(d => d.Select(x => new IdDoDocumento
            {
                DocumentoId = x.DocumentoId,
                TipoDoDocumento = (int)x.TipoDeDocumentoEnum
            }).ToList()).ToList();

            var documentoDoSap = _todosOsDocumentosDoSap.ObterPor(empresaLocal, idsNotas.ToArray());

            foreach (var boletoComNotas in boletosComNota)
            {
                var boleto = boletosDeCobranca.FirstOrDefault(b => b.Codigo == boletoComNotas.Key);
                if (boleto == null)
                {
                    this._progressoContador++;
                    continue;
                }

                progressoArgs?.Invoke(this._progressoContador,
                    $"Enviando titulo para o documento {boleto.TipoDeDocumentoEnum.GetDescription()} - {boleto.DocumentoId} - Serial {boleto.SerialDaNf}");

                var idsNotasBoletos = boletoComNotas.Value.Select(n => new IdDoDocumento()
                {
                    DocumentoId = n.DocumentoId,
                    TipoDoDocumento = n.TipoDeDocumentoEnum.To<int>()
                }).ToList();

                // Picks the first fetched SAP document whose id and type match any note of this
                // boleto. With no match it stays null and is still assigned to the rendered
                // boleto.
                var documentoSap = documentoDoSap.FirstOrDefault(d => idsNotasBoletos.Exists(i => i.DocumentoId == d.DocumentoId && i.TipoDoDocumento == d.DocumentoTipo));

                // FirstOrDefault over KeyValuePair yields a default pair with a null Key when this
                // boleto has no rendered entry. ValidarPdfDoTituloParaEnvio turns that case into
                // an exception.
                var boletoImpressao = impressoes.FirstOrDefault(b => b.Key.Codigo == boletoComNotas.Key);

                try
                {
                    ValidarPdfDoTituloParaEnvio(boleto, boletoImpressao);

                    // Set on the boleto instance held by the rendered pair, which is the pair both
                    // senders receive.
                    boletoImpressao.Key.DocumentoSap = documentoSap;
                    bool resultado = false;

                    // Both channels get the same arguments: this boleto's notes, a one-item list
                    // with its PDF, and the shared invoice reports.
                    if (enviarPorWhatsApp)
                    {
                        resultado = _servicoWhatsAppMensagem.EnviarMensagemAgrupado(empresaLocal, boletoComNotas.Value,
                            new List<KeyValuePair<BoletoDeCobranca, MemoryStream>> { boletoImpressao },
                            relatoriosModeloFatura, parametroCobranca, this.ChamadoPeloServico, templateEmail);
                    }
                    else 
                    {
                        resultado = _servicoDeEnvioDeEmail.EnviarEmailAgrupado(empresaLocal, boletoComNotas.Value,
                            new List<KeyValuePair<BoletoDeCobranca, MemoryStream>> { boletoImpressao },
                            relatoriosModeloFatura, parametroCobranca, this.ChamadoPeloServico, templateEmail);
                    }
                    

                    // Only a true result is recorded. A false result leaves the boleto's status
                    // untouched and just advances progress.
                    if (resultado)
                    {
                        // Complete is reached only after every update below succeeds. A throw here
                        // skips it and lands in the catch, which marks the boleto as failed.
                        using (var transacao = _controleDeTransacao.Crie())
                        {
                            _todosOsBoletosDeCobranca.AtualizarBoletoComoEnviadoPorEmail(
                                new List<int> { boletoComNotas.Key });

                            this.AtualizarDataDeEnvioRecorrenteCasoNecessario(templateEmail,
                                new List<int>() { boletoComNotas.Key });

                            GerarHistoricoBoleto(new List<BoletoDeCobranca>() { boleto }, true,
                                enviarPorWhatsApp ? "Envio do Boleto por WhatsApp" : "Envio do Boleto por e-mail", templateEmail);

                            // The DANFE status of each note is updated only when
                            // UtilizarTemplateEmail reports no template in use.
                            if (!UtilizarTemplateEmail(templateEmail))
                                boletoComNotas.Value.ForEach(d => _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, d));

                            transacao.Complete();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Wrapped in a one-item list because the status, history and message helpers
                    // all take lists.
                    var boletoDeCobrancas = new List<BoletoDeCobranca>() { boleto };

                    // Stores ex.Message on the boleto, while ObterBoletosExcecao stores the full
                    // exception text.
                    _todosOsBoletosDeCobranca.AtualizarBoletoComoErroNoEnvioDoEmail(boletoDeCobrancas.Select(x => x.Codigo).ToList(), ex.Message);
                    GerarHistoricoErroBoletosEnvioTemplateEmail(boletoDeCobrancas, ex.Message, templateEmail);
                    _progressoContador++;

                    // In service mode the error goes to LogDeErroServico, and continue skips both
                    // the returned list and the loop's final increment.
                    if (ChamadoPeloServico)
                    {
                        this.LogDeErroServico?.Invoke(ObterMensagemDeErroNoEnvioDosBoletos(boletoDeCobrancas, ex), ex);
                        continue;
                    }
                    var retorno = ObterBoletosExcecao(boletoDeCobrancas, ex);
                    excecaoEnvioBoletos.AddRange(retorno);
                }

                this._progressoContador++;
            }

            return excecaoEnvioBoletos;
        }

        /// <summary>
        /// A null Key means the caller's lookup found no rendered PDF for this boleto. The thrown
        /// message carries its NumeroDeControle and is caught by the caller's per-boleto handler.
        /// </summary>
        private static void ValidarPdfDoTituloParaEnvio(BoletoDeCobranca boleto, KeyValuePair<BoletoDeCobranca, MemoryStream> boletoImpressao)
        {
            if (boletoImpressao.Key != null)
            {
                return;
            }

            throw new Exception($"PDF do título [{boleto.NumeroDeControle}] não foi gerado para o envio.");
        }

        /// <summary>
        /// Builds one entry per Vendor-modality boleto with a fixed message and no exception. Other
        /// modalities are dropped, so a list without Vendor boletos gives an empty result.
        /// </summary>
        private List<BoletoExcecao> ObterExcecoesDeBoletosVendor(List<BoletoDeCobranca> boletos)
        {
            var boletosVendorPadraoClientes = boletos
                .Where(b => b.ModalidadeEnum == ModalidadeDeBoletoEnum.Vendor)
                .ToList();

            return ObterBoletosExcecao(boletosVendorPadraoClientes, null,
                "Envio de boleto por e-mail não permitido para a modalidade Vendor.");
        }

        /// <summary>
        /// Example: boletos with Codigo 10, 10, 12 and ParceiroCodigo C1, C1, C2 give [10, 12] and
        /// [C1, C2]. Only the exception's Message is used.
        /// </summary>
        private static string ObterMensagemDeErroNoEnvioDosBoletos(IEnumerable<BoletoDeCobranca> boletos, Exception excecao)
        {
            var codigosDosBoletos = string.Join(", ", boletos.Select(b => b.Codigo).Distinct());
            var codigosDosParceiros = string.Join(", ", boletos.Select(b => b.ParceiroCodigo).Distinct());
            return $"Erro: {excecao.Message} Boleto(s) [{codigosDosBoletos}] do(s) parceiro(s) [{codigosDosParceiros}].";
        }

        /// <summary>
        /// Produces one entry per boleto in input order; an empty input gives an empty list.
        /// MensagemErro is exception.ToString(), which includes the type and stack trace, when an
        /// exception is given; otherwise it is the plain message, and null when neither is given.
        /// </summary>
        private List<BoletoExcecao> ObterBoletosExcecao(List<BoletoDeCobranca> boletos, Exception exception = null,
            string mensagemErro = null)
        {
            var excecaoEnvioBoletos = new List<BoletoExcecao>();

            boletos.ForEach(b =>
            {
                var boletoExcecao = new BoletoExcecao()
                {
                    NumeroDeControle = b.NumeroDeControle,
                    NossoNumero = b.NossoNumero,
                    DocumentoId = b.DocumentoId,
                    TipoDeDocumento = b.TipoDeDocumento.To<int>(),
                    ParceiroCodigo = b.ParceiroCodigo,
                    ParceiroNome = b.ParceiroNome,
                    Vencimento = b.DataVencimento,
                    ValorDocumento = b.ValorDocumento,
                    MensagemErro = exception?.ToString() ?? mensagemErro,
                    StatusDoBoleto = b.Status
                };
                excecaoEnvioBoletos.Add(boletoExcecao);
            });

            return excecaoEnvioBoletos;
        }

        /// <summary>
        /// Apart from the CSV 210 early exit, a normal return means the final NossoNumero was not
        /// found for this contract. Otherwise an exception is thrown. When a retry runs,
        /// documentoDeCobranca is replaced through ref with the regenerated document, and the
        /// boleto's LinhaDigitavel and NossoNumero are rewritten.
        /// </summary>
        private void ValidaNossoNumeroParaGeracaoBoleto(BoletoDeCobranca boletoDeCobranca, ContratoBancario contratoBancario, IContaCorrenteCobranca contaCorrente, ref DocumentoCobranca documentoDeCobranca, EmpresaLocal empresaLocal)
        {
            if (contratoBancario.ModalidadeEnum == ModalidadeDeBoletoEnum.BeldeLorCsv210) return; //Para modalidade BB CSV 210, o nosso número será enviado no CSV

            // The Santander CNAB400 padding is applied first, so the value looked up is already in
            // its padded form.
            CorrigirNossoNumeroParaCobrancaSantanderCnab400(contratoBancario, contaCorrente, boletoDeCobranca);

            var novoNossoNumero = string.Empty;

            var mensagemErro = VerificaSeExiteONossoNumero(contratoBancario, boletoDeCobranca.NossoNumero,
                ref novoNossoNumero, contaCorrente);

            // VerificaSeExiteONossoNumero fills novoNossoNumero only on a duplicate, using the
            // contract's stored maximum.
            if (string.IsNullOrEmpty(novoNossoNumero.Trim())) return;// Significa que o Nosso Número está OK

            // Drops the trailing character from 13-character values before the contract update,
            // which reads a fixed number of digits.
            RetirarCodigoVerificadorNossoNumeroParaCobrancaSantanderCnab400(contratoBancario, contaCorrente, boletoDeCobranca, ref novoNossoNumero);

            AtualizaProximoNossoNumeroDoContrato(contratoBancario, novoNossoNumero, contaCorrente);

            var tentativasDeGeracaoNossoNumero = 5;
            for (var i = 1; i <= tentativasDeGeracaoNossoNumero; i++)
            {
                // Reloaded on each attempt so that regeneration sees the ProximoNossoNumero saved
                // by the previous update.
                contratoBancario = _servicoDeContratoBancario.ObterPorComBanco(contratoBancario.Codigo);

                boletoDeCobranca.NossoNumero = null;
                // Gera o Boleto Novamente para nova tentativa de gerar o nosso numero.
                contaCorrente = this.ObterContaCorrente(contratoBancario, boletoDeCobranca.ModalidadeId, false,
                    null, true);

                // Regenerates a single document for this boleto. CalcularBoleto fills its line and
                // number, and symbols are stripped before they are copied to the boleto.
                var boletosDeCobrancas = ObterDocumentosDeCobranca(contratoBancario, contaCorrente, new List<BoletoDeCobranca>() { boletoDeCobranca }, empresaLocal);
                contaCorrente.CalcularBoleto(boletosDeCobrancas);

                documentoDeCobranca = boletosDeCobrancas.FirstOrDefault();

                boletoDeCobranca.LinhaDigitavel = documentoDeCobranca?.LinhaDigitavel;
                boletoDeCobranca.NossoNumero = documentoDeCobranca?.NossoNumero.RemovaSimbolos();

                CorrigirNossoNumeroParaCobrancaSantanderCnab400(contratoBancario, contaCorrente, boletoDeCobranca);

                novoNossoNumero = string.Empty;
                mensagemErro = VerificaSeExiteONossoNumero(contratoBancario,
                    boletoDeCobranca.NossoNumero, ref novoNossoNumero, contaCorrente);

                if (string.IsNullOrEmpty(novoNossoNumero.Trim())) return;// Significa que o Nosso Número está OK

                if (!string.IsNullOrEmpty(novoNossoNumero.Trim()))
                {
                    AtualizaProximoNossoNumeroDoContrato(contratoBancario, novoNossoNumero, contaCorrente);
                }

                // After the fifth duplicate, the last message, which asks the user to generate
                // again, is thrown. The contract update from that attempt has already been saved
                // by then.
                if (!string.IsNullOrEmpty(novoNossoNumero.Trim()) && i == tentativasDeGeracaoNossoNumero) //Se ainda continuar duplicado o nosso numero na última tentativa lança a exceção
                {
                    throw new Exception(mensagemErro);
                }
            }
        }

        /// <summary>
        /// Derives the next NossoNumero: it skips an offset, takes the license-mask length capped
        /// at the contract-mask length, parses the result, zero-pads it to the contract-mask length
        /// and saves it. Example: NossoNumeroFinal 9999999 (length 7), a license mask of length 7
        /// and novo 55370201 (length 8) give offset 1, which becomes 0, then substring 5537020,
        /// stored as 5537020.
        /// </summary>
        private void AtualizaProximoNossoNumeroDoContrato(ContratoBancario contratoBancario, string novoNossoNumero,
            IContaCorrenteCobranca contaCorrente)
        {
            var propriedadesDaLicenca = _servicoDeContaCorrente.ObterPropriedadeDaLicenca(contratoBancario, null, null, false);

            var mascaraDoContrato = contratoBancario.NossoNumeroFinal.Trim();
            var quantidadeDeDigitosDaMascaraDoContrato = mascaraDoContrato.Length;

            var qtdDiferencaDeDigitosCodVerificador = novoNossoNumero.Length - quantidadeDeDigitosDaMascaraDoContrato;

            var codigoVerificadorMascaraDoContrato = propriedadesDaLicenca.NossoNumeroMascara.Length;

            if (codigoVerificadorMascaraDoContrato > quantidadeDeDigitosDaMascaraDoContrato)
                codigoVerificadorMascaraDoContrato =
                    quantidadeDeDigitosDaMascaraDoContrato; // codigoVerificadorMascaraDoContrato = 8, quantidadeDeDigitosDaMascaraDoContrato = 7; Como não pode ser maior, passa a ter 7.

            // An offset of 2 or more is kept, so a 9-character value against a 7-character mask
            // skips its first two characters. Substring needs at least the capped mask length of
            // characters from the offset onward.
            if (qtdDiferencaDeDigitosCodVerificador < 0 || qtdDiferencaDeDigitosCodVerificador == 1)
                qtdDiferencaDeDigitosCodVerificador = 0; // Exemplo: (Santader CNAB400) Antes: N Num 5537020 + Cod Ver 00 = 5537020001 | Depois: 55370200 0

            var nossoNumeroSemCodVerificador = novoNossoNumero.Substring(qtdDiferencaDeDigitosCodVerificador, codigoVerificadorMascaraDoContrato);
            // Parsing drops leading zeros, so 0005537 becomes 5537 before padding.
            var nossoNumLong = nossoNumeroSemCodVerificador.To<ulong>();

            if (_servicoDeContratoBancario.EhSantander(contaCorrente.Banco) && _servicoDeContratoBancario.EhCnab400(contratoBancario.LayoutDeRemessa))
            {
                // Santander CNAB400 is limited to seven digits, so any value of 10000000 or above
                // throws.
                if (nossoNumLong.ToString().Length > 7)
                {
                    throw new Exception($"Erro: Faixa limite para Nosso Numero [{nossoNumeroSemCodVerificador}] para o banco " +
                     $"[{contaCorrente.Banco} - {contaCorrente.BancoNome}] no Layoute [{contratoBancario.LayoutDeRemessa}] atingida!");
                }
            }

            // A format of all zeros left-pads to the contract-mask length, and longer numbers are
            // written in full. For example, 123 with mask length 7 gives 0000123.
            contratoBancario.ProximoNossoNumero = nossoNumLong.ToString(new string('0', quantidadeDeDigitosDaMascaraDoContrato));

            _servicoDeContratoBancario.AtualizarProximoNossoNumero(contratoBancario);
        }

        /// <summary>
        /// Applies only to Santander CNAB400 when the license does not come from the bank. Each
        /// 13-character value loses its last character, so 1234567890123 becomes 123456789012;
        /// values of other lengths are left as they are.
        /// </summary>
        private void RetirarCodigoVerificadorNossoNumeroParaCobrancaSantanderCnab400(
            ContratoBancario contratoBancario, IContaCorrenteCobranca contaCorrente,
            BoletoDeCobranca boletoDeCobranca, ref string novoNossoNumero)
        {
            var ehSantanderCnab400 = _servicoDeContratoBancario.EhSantander(contaCorrente.Banco) &&
                                     _servicoDeContratoBancario.EhCnab400(contratoBancario.LayoutDeRemessa);

            if (!ehSantanderCnab400 ||
                contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco) return;

            string novaString;

            if (boletoDeCobranca.NossoNumero.Length == 13)
            {
                novaString = string.Join("", boletoDeCobranca.NossoNumero.Reverse().Skip(1).Reverse());
                boletoDeCobranca.NossoNumero = novaString;
            }
            if (novoNossoNumero.Length == 13)
            {
                novaString = string.Join("", novoNossoNumero.Reverse().Skip(1).Reverse());
                novoNossoNumero = novaString;
            }
        }

        /// <summary>
        /// Returns an empty string and leaves novoNossoNumero as given when no boleto of this
        /// contract has the number, compared with symbols removed. Otherwise it returns a user
        /// message naming the existing boleto id and sets novoNossoNumero to the contract's largest
        /// stored number.
        /// </summary>
        private string VerificaSeExiteONossoNumero(ContratoBancario contratoBancario,
         string nossoNumero, ref string novoNossoNumero, IContaCorrenteCobranca contaCorrente)
        {
            var boletoId = _todosOsBoletosDeCobranca.ExisteBoletoComContratoENossoNumero(contratoBancario.Codigo, nossoNumero.RemovaSimbolos());

            if (boletoId <= 0) return string.Empty;// Significa que o Nosso Número está OK

            var mensagemErro = $"Existe um boleto [{boletoId}] com o nosso " +
                $"número [{nossoNumero}] gerado através do contrato [{contratoBancario.Codigo}:{contratoBancario.Descricao}].\n" +
                $"Clique novamente em \"Gerar\" para que o boleto seja incluído com o próximo Nosso Número.";


            novoNossoNumero = ObterMaximoNossoNumeroDoContrato(contratoBancario, contaCorrente);

            return mensagemErro;
        }

        /// <summary>
        /// Banks recognised by EhBeldeLor, EhSantander or EhBancoFitBank query the repository with
        /// false; any other bank queries with true.
        /// </summary>
        private string ObterMaximoNossoNumeroDoContrato(ContratoBancario contratoBancario, IContaCorrenteCobranca contaCorrente)
        {
            bool ehModalidadeCnab
                = _servicoDeContratoBancario.EhBeldeLor(contaCorrente.Banco) ||
                  _servicoDeContratoBancario.EhSantander(contaCorrente.Banco) ||
                  _servicoDeContratoBancario.EhBancoFitBank(contaCorrente.Banco);

            return ehModalidadeCnab
                ? _todosOsBoletosDeCobranca.ObterMaiorNossoNumeroDoContrato(contratoBancario.Codigo, false)
                : _todosOsBoletosDeCobranca.ObterMaiorNossoNumeroDoContrato(contratoBancario.Codigo, true);
        }

        /// <summary>
        /// Uses the same Santander CNAB400 and license-origin gate as the removal above. The format
        /// string is the license mask plus one more 0, so with a seven-zero mask, 5537020 becomes
        /// 05537020.
        /// </summary>
        private void CorrigirNossoNumeroParaCobrancaSantanderCnab400(ContratoBancario contratoBancario, IContaCorrenteCobranca contaCorrente, BoletoDeCobranca boletoDeCobranca)
        {
            var ehSantanderCnab400 = _servicoDeContratoBancario.EhSantander(contaCorrente.Banco) &&
                                     _servicoDeContratoBancario.EhCnab400(contratoBancario.LayoutDeRemessa);

            if (!ehSantanderCnab400 ||
                contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco) return;

            var mascaraNossoNumero = contaCorrente.PropriedadeDaLicenca.NossoNumeroMascara + "0";
            var nossoNumeroFormatado = boletoDeCobranca.NossoNumero.To<ulong>().ToString(mascaraNossoNumero);

            boletoDeCobranca.NossoNumero = nossoNumeroFormatado;
        }
    }
}
