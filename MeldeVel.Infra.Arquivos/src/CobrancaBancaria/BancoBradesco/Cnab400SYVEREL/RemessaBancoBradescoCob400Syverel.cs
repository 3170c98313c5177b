/*
 * Builds a Bradesco CNAB 400 collection remittance as an ordered list of record objects. The list
 * holds one header, then for each collection document a first detail record and, only when needed,
 * a second detail record, then one trailer. Every record takes its sequence number from one
 * per-instance counter at the moment it is built, so build order decides the numbering. The first
 * detail carries the document's first remittance-bound discount plus its fine, interest, protest
 * and guarantor data. The second detail carries the next two discounts and up to four message
 * texts. Agency and account come from the collection account unless the document flags its own
 * assignor.
 */
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SYVEREL.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SYVEREL
{
    public class RemessaBancoBradescoCob400Syverel : BaseGerarArquivoRemessaCobranca
    {
        const int Zero = 0;

        /// <summary>
        /// Per-instance counter behind every record's SequencialArquivo. It starts at 0 and only
        /// ObterSequencialRegistroNoArquivo changes it, so a fresh instance numbers its first
        /// record 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Syverel()
        {
            LayoutBancario = new BancoBradescoCob400LayoutSyverel();
        }

        /// <summary>
        /// The engine has to know every record type the list can hold. That includes
        /// BancoBradescoCob444Detalhe1Syverel, which takes the place of the first detail record when
        /// the invoice key is requested.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new FileHelpers.MultiRecordEngine(typeof(BancoBradescoCob400HeaderSyverel),
                                 typeof(BancoBradescoCob400Detalhe1Syverel),
                                 typeof(BancoBradescoCob400Detalhe2Syverel),
                                 typeof(BancoBradescoCob400TrailerSyverel),
                                 typeof(BancoBradescoCob444Detalhe1Syverel));
        }

        /// <summary>
        /// The three steps must run in this order because each record takes the next sequence
        /// number as it is built. Example: two documents, where only the second needs a second
        /// detail, give header 1, detail 2, detail 3, detail 4 and trailer 5.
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
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Documents are written in collection order, and each optional second detail directly
            // follows its own first detail.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null when the document has neither a second remittance-bound discount nor any
        /// fine, interest, protest or other message bound for remittance. In that case no record is
        /// added and no sequence number is used. Messages whose destination is neither
        /// BoletoERemessa nor Remessa are ignored throughout.
        /// </summary>
        private BancoBradescoCob400Detalhe2Syverel ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras,
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skip(1) drops the first discount, because PreencherDesconto1 already places it in
            // the first detail. With discounts A, B and C, B fills the second discount slot and C
            // the third; a fourth discount is not written anywhere.
            var mensagensDeDesconto =
                documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto &&
                                               destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();


            var mensagensDeDebitoEDemonstrativo = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) &&
                                                                                 destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (!mensagensDeDesconto.Any() && !mensagensDeDebitoEDemonstrativo.Any())
                return null;

            // The sequence number is taken only after the null check, so a document without a
            // second detail leaves no gap in the numbering.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Syverel
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var descontoUm = mensagensDeDesconto.FirstOrDefault();

            if (descontoUm != null)
            {
                registroDetalhe2.DataDesconto2 = descontoUm.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += descontoUm.Valor;
            }

            var descontoDois = mensagensDeDesconto.Skip(1).FirstOrDefault();

            if (descontoDois != null)
            {
                registroDetalhe2.DataDesconto3 = descontoDois.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = descontoDois.Valor;
            }

            // Each message slot holds the first message of one type, uppercased and with HTML tags
            // removed: fine in 1, interest in 2, protest in 3 and other in 4. A type with no
            // message leaves its slot unset.
            var multa = mensagensDeDebitoEDemonstrativo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                     destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var juros = mensagensDeDebitoEDemonstrativo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                     destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var protesto = mensagensDeDebitoEDemonstrativo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto &&
                                                     destinoMensagenm.Contains(x.DestinoEnum));

            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var outrasMensagens = mensagensDeDebitoEDemonstrativo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras &&
                                                      destinoMensagenm.Contains(x.DestinoEnum));

            if (outrasMensagens != null)
            {
                registroDetalhe2.Mensagem4 = outrasMensagens.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // Uses the same rule as the first detail, so both records of a document carry the same
            // nosso número.
            registroDetalhe2.NossoNumero = ObterNossoNumero(documento);
            // Agency and account keep only the part before the first '-', so "1234-5" becomes
            // "1234". The check digit comes from its own field.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            // Must run after the account-level values above, because it overwrites them for
            // documents with their own assignor.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);
            return registroDetalhe2;
        }

        /// <summary>
        /// Acts only when the document flags a different assignor and has an agency. The account is
        /// replaced only when it is non-blank, and the digit only when the account has a '-' part.
        /// For example, "98765-4" gives "98765" and "4", while "98765" keeps the account-level
        /// digit.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Syverel registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            var conta = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = conta[0];
            if (conta.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = conta[1];
            }
        }

        private BancoBradescoCob400Detalhe1Syverel ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // With the invoice flag set, a BancoBradescoCob444Detalhe1Syverel carrying the first
            // invoice key is used in place of the plain first detail. Either way, every field
            // below is filled the same way.
            var registroDetalhe1 = !documento.GerarRegistroNotaFiscalNaRemessa ?
                new BancoBradescoCob400Detalhe1Syverel() :
                (BancoBradescoCob400Detalhe1Syverel)new BancoBradescoCob444Detalhe1Syverel()
                {
                    ChaveNfe = ObterChaveNfeSeNecessario(documento)
                };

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
            // The document number is sent with underscores and spaces removed.
            registroDetalhe1.NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " ");
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            // Default values: any discount amount on the document makes the due date the limit
            // date. PreencherDesconto1 below replaces both date and value when a discount message
            // exists.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            // Default per-day interest from the document. PreencherJuros replaces it when an
            // interest message exists.
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

            // These must run after the defaults above because they overwrite them. Protest
            // replaces both instruction codes, interest replaces the daily interest value, and the
            // discount message replaces the limit date and value.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Returns the first invoice's key, or an empty string when the document has no invoice
        /// list or the list is empty.
        /// </summary>
        public string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? string.Empty;
        }

        /// <summary>
        /// Returns "0" only when the action code is "01" and the bank either issues the slip or
        /// generates the number. Otherwise it returns the document's own number with symbols
        /// removed, so action "02" always sends the document's number.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return
                ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) &&
                 (ContaCorrenteCobranca.AcaoRemessa == "01"))
                    ? 0.ToString()
                    : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Only the first discount message bound for remittance is used here; later ones go to the
        /// second detail.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Syverel registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var desconto =
                documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto &&
                destinoMensagenm.Contains(m.DestinoEnum));

            if (desconto == null) return;

            // The per-day bonus field is filled only when the account enables per-day discount and
            // the message's instruction code equals DescontoValorPorDiaCorrido. The value is
            // formatted with two decimals and then passed through RemovaSimbolos.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
            desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Syverel registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var protesto =
                documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto &&
                                                            destinoMensagenm.Contains(x.DestinoEnum));

            if (protesto == null) return;

            // A protest message forces instruction 1 to "06" and puts the number of days into
            // instruction 2 as at least two digits, so 5 days gives "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Syverel registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var juros =
                documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                            destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null) return;

            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Syverel registroDetalhe1, DocumentoCobranca documento)
        {
            // When there is no guarantor or its name is null, the field is left untouched.
            if (documento.SacadorAvalista?.Nome == null) return;

            string separador = "  ";

            // The CNPJ/CPF is padded left with zeros to 15 characters, and a blank one becomes
            // fifteen zeros. For example, "12345678901" becomes "000012345678901". It is then
            // followed by two spaces and the name, and the whole string is uppercased with accents
            // and symbols removed.
            var cpnjCpfSacadorAvalista = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? 0.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            var sacadorAvalista = $"{cpnjCpfSacadorAvalista}{separador}{documento.SacadorAvalista?.Nome}";

            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Joins type, street, number, complement and district as "TYPE STREET, NUMBER -
        /// COMPLEMENT,DISTRICT". The separators stay even when parts are empty, and only the outer
        /// whitespace is trimmed.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto =
                $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                $", { documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                $" - { documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                $",{ documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            return enderecoCompleto.Trim().TrimStart();
        }

        /// <summary>
        /// Without a fine message, both fields keep whatever they held. With one, the percentage is
        /// copied, and code "2" is sent when it is positive, "0" when it is zero or negative.
        /// </summary>
        private void PreencherMulta(BancoBradescoCob400Detalhe1Syverel registroDetalhe1, DocumentoCobranca documento)
        {
            var percentualMulta = 0.ToString();
            var codigoMulta = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var multa =
                documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                        destinoMensagenm.Contains(x.DestinoEnum));

            if (multa == null) return;

            registroDetalhe1.PercentualMulta = multa.Percentual;
            registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? codigoMulta : percentualMulta;
        }

        /// <summary>
        /// Builds "0" + wallet padded to 3 + agency padded to 5 + account padded to 7 + digit. For
        /// example, wallet "9", agency "1234-5", account "12345" and digit "6" give
        /// "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            if (documento.CendenteDifBoleto)
            {
                // For a slip-level assignor, the agency is still padded to 5 and the account
                // taken from the slip to 7. Its digit is empty when the account has no '-' part.
                agencia = string.IsNullOrEmpty(documento.AgenciaCedente) ? agencia : documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0');

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contanAuux = documento.ContaCedente.Split('-');
                    digito = string.Empty;
                    conta = contanAuux[0].PadLeft(7, '0');
                    if (contanAuux.Length > 1)
                    {
                        digito = contanAuux[1];
                    }
                }
            }

            var identificacaoDaEmpresaNoBanco = $"0{carteira}{agencia}{conta}{digito}";
            return identificacaoDaEmpresaNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// The trailer is built last, so its sequence number equals the count of all records,
        /// itself included.
        /// </summary>
        private BancoBradescoCob400TrailerSyverel ObterTrailer()
        {
            var registroTrailler = new BancoBradescoCob400TrailerSyverel
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return registroTrailler;
        }

        private BancoBradescoCob400HeaderSyverel ObterRegistroHeaderArquivo()
        {
            // Built before any detail, so on a fresh instance its sequence number is 1. The bank
            // code, literals and service type are fixed, and the generation date is the current
            // day.
            var registroHeader = new BancoBradescoCob400HeaderSyverel
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = this.ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = this.ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = this.ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

            return registroHeader;
        }

        /// <summary>
        /// Pre-increment, so the first call returns 1 and each later call returns one more than the
        /// last.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1" and any other kind to "0". The caller converts the result
        /// to int for the payer's inscription type.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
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
