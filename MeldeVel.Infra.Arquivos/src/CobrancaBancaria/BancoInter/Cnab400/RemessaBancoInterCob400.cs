/*
 * Builds the records of a CNAB 400 collection remittance for Banco Inter and returns them in file
 * order for a FileHelpers MultiRecordEngine that knows the five record classes.
 * CrieListaDeRegistros adds one header. Then, for each collection document, it adds a detail
 * record, an optional message record and an optional invoice record. A trailer comes last. One
 * running counter numbers the records as they are built, so the header gets 1 and each later
 * record gets the next value in call order. The trailer reports the detail-record count and the
 * last sequence number, so it must be built after every document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicoob;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400
{
    /// <summary>
    /// ContaCorrenteCobranca, from the base class, supplies the account, cedente, remittance
    /// number, action code and the documents read below.
    /// </summary>
    public class RemessaBancoInterCob400 : BaseGerarArquivoRemessaCobranca
    {
        private const string NomeBanco = "INTER";
        /// <summary>
        /// Counts the detail records added by AdicioneRegistros and is read by the trailer. Like
        /// the sequence counter, it is only incremented here and never reset, so a second list
        /// built by the same instance would continue from the earlier totals.
        /// </summary>
        private int _quantidadeBoleto = 0;
        private const string AcaoRemessaEntradaTitulo = "01";
        private const string NumeroUm = "1";
        private const string NumeroDois = "2";
        /// <summary>
        /// Holds the last record sequence number handed out. It starts at 0 and advances only
        /// through ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoInterCob400()
        {
            LayoutBancario = new BancoInterCob400Layout();
        }

        /// <summary>
        /// The engine must know every record class that can appear in the list, including Detalhe2
        /// and Detalhe4, which are added only for some documents.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return  new MultiRecordEngine(
                typeof(BancoInterCob400Trailer),
                typeof(BancoInterCob400Header),
                typeof(BancoInterCob400Detalhe),
                typeof(BancoInterCob400Detalhe2),
                typeof(BancoInterCob400Detalhe4));
        }

        /// <summary>
        /// The order of the three calls matters. The header takes sequence 1, the documents take
        /// the middle numbers, and the trailer reads the final counter and boleto total.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros) 
        {

            var trailer = ObterTrailer();

            listaDeRegistros.Add(trailer);
        }

        private BancoInterCob400Trailer ObterTrailer()
        {
            return new BancoInterCob400Trailer
                       {
                           QuantidadeBoletos = _quantidadeBoleto.ToString(),
                           SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
                       };
        }

        /// <summary>
        /// Records for one document are added consecutively. With the header at 1, a first document
        /// that has a message gets detail 2 and message 3, and the next document's detail gets 4.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                BancoInterCob400Detalhe detalheTitulo = ObterRegistroDetalhe(documento);

                listaDeRegistros.Add(detalheTitulo);
                // Only detail records are counted, so message and invoice records do not add to
                // the trailer's boleto count.
                _quantidadeBoleto = _quantidadeBoleto + 1;

                var detalheMensagem = ObterRegistroMensagem(documento);

                if (detalheMensagem != null) listaDeRegistros.Add(detalheMensagem);

                // Detalhe4 takes no number from the shared counter, so it does not shift the
                // sequence of later records.
                var detalheRegistro4 = ObterRegistroDetalhe4(documento);

                if (detalheRegistro4 != null) listaDeRegistros.Add(detalheRegistro4);
            }
        }

        /// <summary>
        /// Returns null, adding nothing, when the bank emits the boleto or when no discount,
        /// protest or other message is aimed at the remittance. Otherwise it fills up to four slots
        /// from those messages.
        /// </summary>
        private object ObterRegistroMensagem(DocumentoCobranca documento)
        {
            if (documento.BancoEmiteBoleto)
                return null;

            var tipoDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Desconto, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagem = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Keeps only messages whose destination is the remittance, alone or together with the
            // boleto. Juros and multa messages are written into the detail record instead.
            var mensagens = documento.Mensagens
                .Where(x => tipoDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum))
                .ToList();

            if (!mensagens.Any())
                return null;

            // The sequence number is taken only after a matching message is known to exist, so a
            // skipped message record leaves no gap.
            var detalheMensagem = new BancoInterCob400Detalhe2
            {
                SequencialRegistro = ObterSequencialRegistroNoArquivo().ToString()
            };

            // Discount slots are chosen by Ordem: order 2 fills the second slot and order 3 the
            // third, while order 1 goes into the detail record through PreencherDesconto. If
            // several messages share an order, only the first is used.
            var mensagem2 = mensagens.FirstOrDefault(c => c.Ordem == 2 && c.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(c.DestinoEnum));

            if (mensagem2 != null)
            {
                // A percentual discount sends the percent with separators stripped and a zero
                // value. Any other code sends the value and "0" as the percent. For example, 2.5
                // formatted with N2 gives 2.50 and then 250; 1234.5 gives 1,234.50 under those
                // separators and then 123450.
                detalheMensagem.PercentualDesconto2 = mensagem2.CodigoInstrucao.To<int>() != TipoDescontoGenericoEnum.DescontoPercentual.To<int>()
                                                                      ? decimal.Zero.ToString(CultureInfo.InvariantCulture)
                                                                      : mensagem2.Percentual.ToString("N2").RemoveCharacter(",.", "");
                detalheMensagem.ValorDesconto2 = mensagem2.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoPercentual.To<int>()
                                               ? decimal.Zero
                                               : mensagem2.Valor;
                detalheMensagem.Mensagem2 = mensagem2.Descricao.EmMaiusculo().RemoverTagHtml();
                detalheMensagem.DataLimiteDesconto2 = mensagem2.Data.ConverteDataParaString("ddMMyy");
            }

            var mensagem3 = mensagens.FirstOrDefault(c => c.Ordem == 3 && c.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(c.DestinoEnum));

            if (mensagem3 != null)
            {
                detalheMensagem.PercentualDesconto3 = mensagem3.CodigoInstrucao.To<int>() != TipoDescontoGenericoEnum.DescontoPercentual.To<int>()
                                                                      ? decimal.Zero.ToString(CultureInfo.InvariantCulture)
                                                                      : mensagem3.Percentual.ToString("N2").RemoveCharacter(",.", "");
                detalheMensagem.ValorDesconto3 = mensagem3.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoPercentual.To<int>()
                                                     ? decimal.Zero
                                                     : mensagem3.Valor;
                detalheMensagem.Mensagem3 = mensagem3.Descricao.EmMaiusculo().RemoverTagHtml();
                detalheMensagem.DataLimiteDesconto3 = mensagem3.Data.ConverteDataParaString("ddMMyy");
            }

            // The protest and other-message slots each take the first match of their type,
            // whatever its Ordem.
            var mensagemProtesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(x.DestinoEnum));

            if (mensagemProtesto != null)
                detalheMensagem.Mensagem4 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();

            var mensagemOutras = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagem.Contains(x.DestinoEnum));

            if (mensagemOutras != null)
                detalheMensagem.Mensagem5 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();

            return detalheMensagem;
        }
        /// <summary>
        /// Increments before returning, so the first call gives 1. Each call consumes a number.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var result = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = result;

            return result;
        }
        /// <summary>
        /// Maps the payer registration kind to its two-digit code: CNPJ gives 02, CPF gives 01
        /// (through the constant holding "01"), PIS/PASEP gives 03, and any other value gives 98.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "02";

                case EnumTipoDeInscricaoGenerico.Cpf:
                    return AcaoRemessaEntradaTitulo;

                case EnumTipoDeInscricaoGenerico.PisPasep:
                    return "03";

                default:
                    return "98";
            }
        }
        /// <summary>
        /// Builds the main detail record from the document, its cedente account and its payer.
        /// Names and address are uppercased and stripped of accents and symbols. SeuNumero keeps
        /// only the text before the first space, so "123 A" becomes "123". The sequence number is
        /// taken inside the initializer, after any message record of the previous document.
        /// </summary>
        private BancoInterCob400Detalhe ObterRegistroDetalhe(DocumentoCobranca documento)
        {
            var detalheTitulo = new BancoInterCob400Detalhe
            {
                Carteira = documento.Carteira,
                Agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                ContaCorrente = documento.ContaCorrenteCedente.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                DigitoConta = documento.ContaCorrenteCedente.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                NumeroControle = documento.NumeroControle,
                DataVencimento = documento.DataVencimento,
                ValorTitulo = documento.ValorDocumento,
                DataLimitePagamento = documento.DiaLimitePagamento.ToString(),
                EspecieTitulo = documento.TipoDocumento,
                ValorAbatimento = documento.ValorAbatimento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Identificacao = "N",
                IdentificacaoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                EnderecoPagador = ObterEnderecoCompletoSacado(documento),
                UfPagador = documento.Sacado?.Uf?.EmMaiusculo().RemovaSimbolos(),
                CepPagador = documento.Sacado.Cep.RemovaSimbolos(),
                SeuNumero = documento.NumeroDocumento.Split(' ')[0],
                SequencialRegistro = ObterSequencialRegistroNoArquivo().ToString()
            };


            // Nosso número is sent when neither the bank emits the boleto nor generates the
            // number, or when the remittance action is anything other than "01". A "01" entry
            // whose number comes from the bank leaves the field unset.
            if (!(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero)
                || RemessaBancoInterCob400.AcaoRemessaEntradaTitulo != ContaCorrenteCobranca.AcaoRemessa)
            {
                detalheTitulo.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            }
            // Discount, interest and fine are each read from the document's messages and stay
            // unset when no matching message exists.
            PreencherDesconto(detalheTitulo, documento);

            PreencherJuros(detalheTitulo, documento);

            PreencherMulta(detalheTitulo, documento);
            return detalheTitulo;
        }
        /// <summary>
        /// Uses the first fine message aimed at the remittance. A percentual code writes "2", a
        /// zero value and the percent without separators. Any other code writes "1", the value and
        /// "0" as the percent. The date is formatted ddMMyy.
        /// </summary>
        private void PreencherMulta(BancoInterCob400Detalhe detalheTitulo, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemMulta == null) return;

            detalheTitulo.Multa = mensagemMulta.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ? "2" : "1";
            detalheTitulo.ValorMulta = mensagemMulta.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ? decimal.Zero : mensagemMulta.Valor;
            detalheTitulo.DataMulta = mensagemMulta.Data.ConverteDataParaString("ddMMyy");
            detalheTitulo.PercentualMulta = mensagemMulta.CodigoInstrucao.To<int>() != TipoMultaEnum.Percentual.To<int>() ? decimal.Zero.ToString(CultureInfo.InvariantCulture) : mensagemMulta.Percentual.ToString("N2").RemoveCharacter(",.", "");
        }
        /// <summary>
        /// Joins street type, street, number and district as "TYPE STREET, NUMBER, DISTRICT", for
        /// example "RUA FLORES, 10, CENTRO". string.Concat treats null parts as empty, and Trim
        /// removes only whitespace, so an absent district leaves a trailing comma.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var endereco = string.Concat(new[]{
                                    documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    " ",
                                    documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    ", ",
                                    documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    ", ",
                                    documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                                    }).Trim();

            // With an empty array, TrimStart removes leading whitespace, which the Trim above has
            // already removed.
            endereco = endereco.TrimStart(new char[] { });

            return endereco;
        }
        /// <summary>
        /// ValorPorDia writes "1", the daily value and "0" as the percent. Every other code writes
        /// "2", a zero value and the percent stripped of separators, so 1.5 becomes 150. The date
        /// is formatted ddMMyy.
        /// </summary>
        private void PreencherJuros(BancoInterCob400Detalhe detalheTitulo, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros == null)
                return;

            detalheTitulo.Juros = mensagemJuros.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? "1" : "2";
            detalheTitulo.ValorJuros = mensagemJuros.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? mensagemJuros.Valor : decimal.Zero;
            detalheTitulo.DataJuros = mensagemJuros.Data.ConverteDataParaString("ddMMyy");
            detalheTitulo.PercentualJuros = mensagemJuros.CodigoInstrucao.To<int>() != TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() 
                                          ? mensagemJuros.Percentual.ToString("N2").RemoveCharacter(",.", "") 
                                          : decimal.Zero.ToString(CultureInfo.InvariantCulture);
        }
        private void PreencherDesconto(BancoInterCob400Detalhe detalheTitulo, DocumentoCobranca documento)
        {
            var destinoMensagem = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagensDesconto = documento.Mensagens.Where(d => d.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(d.DestinoEnum)).ToList();

            // With no discount message, the method returns either here or at the order-1 check
            // below, so DescontoPorDiaDeAntecipacao alone never fills the discount fields.
            if (!mensagensDesconto.Any() && !ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao) return;

            // Only the order-1 discount goes into the detail record; orders 2 and 3 go to the
            // message record.
            var descontoUm = mensagensDesconto.FirstOrDefault(c => c.Ordem == 1);

            if (descontoUm == null)
                return;

            // Follows the same rule as the message slots. A percentual code gives "2", a zero
            // value and the percent; otherwise it gives "1", the value and "0".
            detalheTitulo.Desconto = descontoUm.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoPercentual.To<int>() ? "2" : "1";
            detalheTitulo.ValorDesconto1 = descontoUm.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoPercentual.To<int>() ? decimal.Zero : descontoUm.Valor;
            detalheTitulo.PercentualDesconto1 = descontoUm.CodigoInstrucao.To<int>() != TipoDescontoGenericoEnum.DescontoPercentual.To<int>()
                                                    ? decimal.Zero.ToString(CultureInfo.InvariantCulture)
                                                    : descontoUm.Percentual.ToString("N2").RemoveCharacter(",.", "");
            detalheTitulo.DataDesconto = descontoUm.Data.ConverteDataParaString("ddMMyy");

        }
        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(header);
        }
        private BancoInterCob400Header ObterRegistroHeaderArquivo()
        {
            // TipoOperacao is "01" without its leading zero, that is "1", while TipoRegistro keeps
            // "01". The header takes sequence 1 because it is built first, and DataGeracao is the
            // local date at generation time.
            var header = new BancoInterCob400Header
            {
                TipoOperacao = AcaoRemessaEntradaTitulo.TrimStart('0'),
                LiteralRemessa = "REMESSA",
                TipoRegistro = AcaoRemessaEntradaTitulo,
                LiteralServico = "COBRANCA",
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                SequencialRemessa = ContaCorrenteCobranca.NumeroRemessa,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                CodigoDoBanco = "077",
                NomeBanco = NomeBanco
            };

            return header;
        }

        /// <summary>
        /// Adds an invoice record only when the document asks for one and has at least one invoice.
        /// Only the first invoice is sent, together with the document's installment number.
        /// </summary>
        private BancoInterCob400Detalhe4 ObterRegistroDetalhe4(DocumentoCobranca documento)
        {
            if (!documento.GerarRegistroNotaFiscalNaRemessa || !documento.NotasFiscais.Any()) return null;

            var notaFiscal = documento.NotasFiscais.FirstOrDefault();

            return new BancoInterCob400Detalhe4()
            {
                NumeroDaNotaFiscal = notaFiscal.Numero,
                SerieDaNotaFiscal = notaFiscal.SerieStr,
                DataDeEmissao = notaFiscal.DataEmissao,
                ChaveNotaFiscal = notaFiscal.Chave,
                NumeroDaParcela = documento.NumeroDaParcela,
            };
        }
    }
}
