/*
 * Builds a CNAB 400 billing remittance as an ordered list of record objects, which a FileHelpers
 * MultiRecordEngine then writes line by line. CrieListaDeRegistros adds one header, then for each
 * collection document a type-1 detail record (or its NF-e variant) and, only when there is
 * something to put in it, a type-2 record, and finally a trailer. Every record takes its sequence
 * number from one shared counter that increases on each call, so the order in which records are
 * built is also the order of their sequence numbers. Field values come from the inherited
 * ContaCorrenteCobranca and from each DocumentoCobranca and its messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BMA.Registros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BMA
{
    /// <summary>
    /// Remittance generator whose layout is set in the constructor and whose records are built on
    /// demand by the overrides below.
    /// </summary>
    public class RemessaBancoBradescoCob400Bma : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Per-instance record counter, starting at zero, advanced only through
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Bma()
        {
            LayoutBancario = new BancoBradescoCob400LayoutBma();
        }

        /// <summary>
        /// Every record class that CrieListaDeRegistros can put in the list is registered here,
        /// including the NF-e variant chosen in ObterRegistroDetalhe1.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var tipos = new Type[] {
                                       typeof(BancoBradescoCob400HeaderBma),
                                       typeof(BancoBradescoCob400Detalhe1Bma),
                                       typeof(BancoBradescoCob400Detalhe1Bma444),
                                       typeof(BancoBradescoCob400Detalhe2Bma),
                                       typeof(BancoBradescoCob400TrailerBma)
                                   };

            return new MultiRecordEngine(tipos);
        }

        /// <summary>
        /// The call order fixes the sequence numbers. With two documents, the first with a type-2
        /// record and the second without, the header gets 1, document one gets 2 and 3, document
        /// two gets 4, and the trailer gets 5.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // The type-1 record is built before the type-2 record, so it takes the lower
                // sequence number of the pair.
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                // A null means the document had no extra discounts and no multa, juros, protesto
                // or outras messages, so no type-2 line is written.
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoBradescoCob400Detalhe2Bma ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Only messages destined for BoletoERemessa or Remessa count. The first discount is
            // skipped because PreencherDesconto1 puts it on the type-1 record. With three eligible
            // discounts, the second becomes Desconto2, the third becomes Desconto3, and a fourth
            // is not written.
            var listaDesconto = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                .Skip(1).ToList();
            var listaMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // Returning here, before the counter is advanced, leaves no gap in the sequence when
            // no type-2 record is produced.
            if (!listaDesconto.Any() && !listaMensagens.Any()) return null;

            var registro2 = new BancoBradescoCob400Detalhe2Bma
                                {
                                    SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
                                };

            var desconto2 = listaDesconto.FirstOrDefault();
            if (desconto2 != null)
            {
                registro2.DataDesconto2 = desconto2.Data.ToString("ddMMyy");
                registro2.ValorDesconto2 += desconto2.Valor;
            }
            var desconto3 = listaDesconto.Skip(1).FirstOrDefault();
            if (desconto3 != null)
            {
                registro2.DataDesconto3 = desconto3.Data.ToString("ddMMyy");
                registro2.ValorDesconto3 = desconto3.Valor;

            }

            // Only the first message of each type is used, in fixed slots: multa goes to
            // Mensagem1, juros to Mensagem2, protesto to Mensagem3 and outras to Mensagem4.
            var mensagemMulta = listaMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
            {
                registro2.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemJurs = listaMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJurs != null)
            {
                registro2.Mensagem2 = mensagemJurs.Descricao.EmMaiusculo().RemoverTagHtml();
            }
            var mensagemProtesto = listaMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                registro2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }
            var mensagemOutras = listaMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
            {
                registro2.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registro2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Only the part before the first hyphen is kept, so an agency of "1234-5" is written
            // as "1234"; the account number is split the same way below.
            registro2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registro2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registro2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registro2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Runs last so that a document-level assignor can replace the account values just set.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registro2);

            return registro2;
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Bma registroDetalhe2)
        {
            // Nothing changes unless the document is flagged as having a different assignor and
            // carries its own agency. The agency is replaced even when the account that follows is
            // empty.
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            // For "98765-4" the account becomes "98765" and the digit "4". Without a hyphen, the
            // digit taken from the collection account stays in place.
            var conta = documento.ContaCedente.Split('-');

            registroDetalhe2.ContaCorrente = conta[0];

            if (conta.Length > decimal.One)
            {
                registroDetalhe2.ContaCorrenteDigito = conta[1];
            }
        }

        private BancoBradescoCob400Detalhe1Bma ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Spaces and underscores both become slashes, so "NF 12_3" is written as "NF/12/3".
            var numeroDocumentoConvertido = documento.NumeroDocumento.Replace(" ", "/");
            numeroDocumentoConvertido = numeroDocumentoConvertido.Replace("_", "/");

            // The NF-e variant is chosen only when the document asks for the invoice record and
            // has at least one invoice; it carries the key of the first invoice.
            var registroDetalhe1 = documento.GerarRegistroNotaFiscalNaRemessa && documento.NotasFiscais.Any() ?
                                       new BancoBradescoCob400Detalhe1Bma444 { ChaveNfe = ObterChaveNfeSeNecessario(documento) } :
                                       new BancoBradescoCob400Detalhe1Bma();

            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            // "1" when the bank issues the slip, "2" otherwise.
            registroDetalhe1.EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2";
            registroDetalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
            registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
            registroDetalhe1.SeuNumero = documento.NumeroControle;
            registroDetalhe1.NossoNumero = ObterNossoNumero(documento);
            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.NumeroDoDocumento = numeroDocumentoConvertido;
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            // By default the discount limit is the due date, and only when the document discount
            // is positive. PreencherDesconto1 overwrites both this date and the value when a
            // discount message exists.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

            // These run after the defaults above, so their values win: the protest data replaces
            // both instruction codes, the juros message replaces JurosPorDia, and the first
            // discount message replaces the document discount.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Returns an empty string when there are no invoices or the first invoice has no key.
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For action code "01", when the bank issues the slip or generates the number, zero is
            // sent instead of the document's NossoNumero.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ?
                       0.ToString() :
                       documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Bma registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Takes the first discount message with a remittance destination;
            // ObterRegistroDetalhe2 skips this same entry.
            var desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto == null) return;

            // The per-day bonus field is filled only when the account enables discount per day of
            // early payment and the message's instruction code matches DescontoValorPorDiaCorrido.
            // The value is formatted with two decimals before RemovaSimbolos is applied.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Bma registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var protesto = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null) return;

            // A protest message replaces both instructions: the first becomes "06" and the second
            // becomes the days formatted with at least two digits, so 5 is written as "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Bma registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var juros = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros == null) return;

            // Replaces the JurosPorDia default set in ObterRegistroDetalhe1.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Bma registroDetalhe1, DocumentoCobranca documento)
        {
            // With no guarantor, or one without a name, the field is left unset.
            if (documento.SacadorAvalista?.Nome == null) return;

            // The guarantor document is left-padded to 15 characters, so an 11-digit number gets
            // four leading zeros. An empty one becomes fifteen zeros.
            var cpfCnpjSacadorAvalista = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            // The name is appended right after the 15 characters, with no separator.
            var sacadoAvalista = cpfCnpjSacadorAvalista + documento.SacadorAvalista?.Nome;
            registroDetalhe1.SacadorAvalistaEComplemento = sacadoAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Produces "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT", with each part uppercased and
            // stripped of accents and symbols. Only the outer whitespace is trimmed afterwards.
            var endereco = documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " " +
                           documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                           ", " +
                           documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                           " - " +
                           documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                           "," +
                           documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            return endereco.Trim().TrimStart();
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Bma registroDetalhe1, DocumentoCobranca documento)
        {
            // Code "2" is sent when the multa percentage is positive and "0" otherwise. Without a
            // multa message, both fields are left untouched.
            var semMulta = 0.ToString();
            const string COM_MULTA = "2";
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null) return;
            registroDetalhe1.PercentualMulta = multa.Percentual;
            registroDetalhe1.CodigoMulta = multa.Percentual > decimal.Zero ? COM_MULTA : semMulta;
        }

        /// <summary>
        /// Concatenates "0", the 3-digit wallet, the 5-digit agency, the 7-digit account and its
        /// digit. Wallet "9", agency "1234-5", account "67890" and digit "1" give
        /// "00090123400678901".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0].PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var contaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoDaConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            // With a different assignor, the document's agency replaces the account's agency when
            // it is present. When the document also has an account, the digit is cleared and set
            // only from the text after a hyphen, unlike the type-2 override, which keeps the
            // account's digit.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var conta = documento.ContaCedente.Split('-');

                    contaCorrente = conta[0].PadLeft(7, '0');

                    digitoDaConta = string.Empty;
                    if (conta.Length > decimal.One)
                    {
                        digitoDaConta = conta[1];
                    }
                }
            }

            return "0" + carteira + agencia + contaCorrente + digitoDaConta;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();

            listaDeRegistros.Add(trailler);
        }

        private BancoBradescoCob400TrailerBma ObterTrailer()
        {
            // Built last, so the trailer holds the highest sequence number. For a fresh instance
            // this equals the total record count, trailer included.
            var trailler = new BancoBradescoCob400TrailerBma { SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>() };

            return trailler;
        }

        private BancoBradescoCob400HeaderBma ObterRegistroHeaderArquivo()
        {
            // Fixed bank code, name and literals, plus the agreement code without spaces or
            // symbols and today's date. Built first, so it takes sequence 1 on a fresh instance.
            var headerArquivo = new BancoBradescoCob400HeaderBma
                                    {
                                        Banco = "237",
                                        Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                                        LiteralRemessa = "REMESSA",
                                        LiteralServico = "COBRANCA",
                                        TipoDeServico = "01",
                                        Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                                        DataGeracao = DateTime.Today,
                                        NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                        NomeDoBanco = "BRADESCO",
                                        SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                                        NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
                                    };

            return headerArquivo;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment: on a fresh instance the first call returns 1, and each call moves the
            // counter on even if the record is later discarded.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1" and anything else to "0"; ObterRegistroDetalhe1
            // converts the result to int.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }
    }
}
